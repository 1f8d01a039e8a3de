/*
 * Shows a collected item's card. ShowCard picks the familiar, plant or rare frame, lights a star
 * marker, sets the localized name and the picture, and then starts the card animation. When the
 * animation reports completion, DisableCard resets it and hides both the card and its parent.
 */
using DRARITEC.Patrol.Collectables;
using UnityEngine;
using NGUI.AtlasGenerator;

namespace DRARITEC.Patrol.UI.MiniGames
{
	public class Card : MonoBehaviour
	{
		[SerializeField] public GameObject FamiliarCard;
		[SerializeField] public GameObject PlantCard;
		[SerializeField] public GameObject RareCard;
		[SerializeField] public UISprite Picture;
		[SerializeField] public UILabel NameValue;
		[SerializeField] public GameObject[] Stars;
		[SerializeField] private CardAnimation _cardAnimation;

		public void Start()
		{
			this._cardAnimation.CardAnimationComplete += DisableCard;
		}

		public void OnDestroy()
		{
			this._cardAnimation.CardAnimationComplete -= DisableCard;
		}

		public void ShowCard(AtlasList AtlasList, string name, string textureName, CollectableType type, int stars)
		{
			// Resets every variant and star before showing, since the card is reused.
			this.FamiliarCard.SetActive(false);
			this.PlantCard.SetActive(false);
			this.RareCard.SetActive(false);
			foreach (var star in Stars)
				star.SetActive(false);
			this._cardAnimation.transform.position = Vector3.zero;
			this._cardAnimation.transform.eulerAngles = Vector3.zero;
			this.gameObject.SetActive(true);
			switch (type)
			{
				case CollectableType.Familiar:
					this.FamiliarCard.SetActive(true);
					break;
				case CollectableType.Plant:
					this.PlantCard.SetActive(true);
					break;
				default:
					break;
			}
			this.NameValue.text = Localization.Get(name);

			// Four stars overrides the type frame and shows the rare frame, with no star marker.
			if (stars == 4)
			{
				this.FamiliarCard.SetActive(false);
				this.PlantCard.SetActive(false);
				this.RareCard.SetActive(true);
			}
			else
			{
				// Only familiars get a star marker, and stars is used directly as an index into
				// Stars.
				if (type == CollectableType.Familiar)
					this.Stars[stars].SetActive(true);
			}

			// Switches the atlas only when one holds this texture. Otherwise the current atlas
			// keeps the sprite name.
			var atlas = AtlasList.GetAtlasByTextureName(textureName);
			if (atlas != null)
				Picture.atlas = atlas;
			Picture.spriteName = textureName;

			_cardAnimation.GoToPedia();
		}

		public void DisableCard()
		{
			this._cardAnimation.ResetAnimation();
			this.gameObject.SetActive(false);
			this.transform.parent.gameObject.SetActive(false);
		}
	}
}
