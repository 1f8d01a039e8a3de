/*
 * Unity view for the attic character chooser. It toggles per-girl hider objects, spawns a still
 * preview of a character in chosen clothes in front of a dedicated camera, and exposes the choose
 * window's button clicks as its own events. ShowCharacter opens the window and the preview,
 * SetClothesToCurrentCharacter restyles it, and SetActiveFalseSwitchPanel tears both down after
 * notifying listeners.
 */
using DRARITEC.Animation;
using DRARITEC.Patrol.ClothesChanger;
using DRARITEC.Patrol.Interactivity.Character;
using DRARITEC.Patrol.Warning;
using UnityDI;
using System;
using UnityEngine;

namespace DRARITEC.Patrol.UI.Attic
{
    public class CharacterChoosePanel : MonoBehaviour
    {
        public GirlSwitchButtonUI AlenkaButton;
        public GirlSwitchButtonUI MashaButton;
		public GirlSwitchButtonUI SnezhkaButton;
		public GirlSwitchButtonUI VaryaButton;
		
		[SerializeField]
		private GameObject AlenkaHider;
		
		[SerializeField]
		private GameObject MashaHider;
		
		[SerializeField]
		private GameObject SnezhkaHider;
		
		[SerializeField]
		private GameObject VaryaHider;
		
		[SerializeField] 
		private CharacterChooseWindow ChooseWindow;

		[SerializeField]
		private Camera _characterCamera;

		[SerializeField]
		private Vector3 _characterPosition;

        public event Action OnConfirmWindowShown = delegate {};

        public event Action OnCloseCharacterChooseWindow = delegate{};

        /// <summary>
        /// These events pass subscriptions straight to the window's buttons, so ChooseWindow must
        /// be assigned before anyone subscribes; nothing is stored on the panel itself.
        /// </summary>
        public event Action OnRightButtonClick
        {
            add
            {
                ChooseWindow.ToTheRightButton.OnButtonClick += value;
            }
            remove
            {
                ChooseWindow.ToTheRightButton.OnButtonClick -= value;
            }
        }

        public event Action OnLeftButtonClick
        {
            add
            {
                ChooseWindow.ToTheLeftButton.OnButtonClick += value;
            }

            remove
            {
                ChooseWindow.ToTheLeftButton.OnButtonClick -= value;
            }
        }

        public event Action OnOkButtonClick
        {
            add
            {
                ChooseWindow.OkButton.OnButtonClick += value;
            }

            remove
            {
                ChooseWindow.OkButton.OnButtonClick -= value;
            }
        }

        public event Action OnBuyButtonClick
        {
            add
            {
                ChooseWindow.BuyButton.OnButtonClick += value;
            }

            remove
            {
                ChooseWindow.BuyButton.OnButtonClick -= value;
            }
        }

        /// <summary>
        /// The spawned preview instance, which is null before the first ShowCharacter and after it
        /// is destroyed.
        /// </summary>
        private GameObject _currentPrefab;

		public void SetData(CharacterType character)
		{
		    // Exactly one hider is active, the one matching the given character; a type outside
		    // these four leaves all of them off.
		    AlenkaHider.SetActive(CharacterType.Alyonka == character);
		    MashaHider.SetActive(CharacterType.Masha == character);
		    SnezhkaHider.SetActive(CharacterType.Snezha == character);
            VaryaHider.SetActive(CharacterType.Varya == character);
		}

        public void ShowCharacter(GameObject prefab, ClothesData clothes, string name)
        {
            if (_currentPrefab != null)
                DestroyImmediate(_currentPrefab);

            // Closing the window through its own event runs SetActiveFalseSwitchPanel, which
            // removes this subscription again.
            ChooseWindow.OnCloseWindow += SetActiveFalseSwitchPanel;

            ChooseWindow.gameObject.SetActive(true);
            _currentPrefab = (GameObject)Instantiate(prefab, _characterPosition, Quaternion.identity);
            // The animation controller and attic agent are removed so the copy is not driven by
            // animation or attic interaction code.
            DestroyImmediate(_currentPrefab.GetComponent<BaseAnimationController>());
            DestroyImmediate(_currentPrefab.GetComponent<Interactivity.Attic.CharacterAtticAgent>());
            // The texture goes onto sharedMaterial, so every renderer using that material shows it
            // too; the mediator reapplies the worn clothes on close.
            var material = _currentPrefab.GetComponentInChildren<SkinnedMeshRenderer>().sharedMaterial;
            material.mainTexture = clothes.TextureCacheLink.Value;
            _characterCamera.gameObject.SetActive(true);
            // The opening outfit is the one already worn, so OK is shown and Buy is hidden.
            ChooseWindow.BuyButton.gameObject.SetActive(false);
            ChooseWindow.OkButton.gameObject.SetActive(true);
            ChooseWindow.Name.text = name;
            OnConfirmWindowShown();
        }

        public void SetClothesToCurrentCharacter(ClothesData clothesData, bool purchased)
        {
                if (_currentPrefab == null)
                return;
            var material = _currentPrefab.GetComponentInChildren<SkinnedMeshRenderer>().sharedMaterial;
            material.mainTexture = clothesData.TextureCacheLink.Value;
            // Buy appears only for unpurchased clothes and OK only for purchased ones, so exactly
            // one of them is visible.
            ChooseWindow.BuyButton.gameObject.SetActive(!purchased);
            ChooseWindow.OkButton.gameObject.SetActive(purchased);
            ChooseWindow.Cost.text = clothesData.Cost.ToString();
        }

		public void SetActiveFalseSwitchPanel()
		{
		    // Listeners run before the preview is destroyed, while it still exists.
		    OnCloseCharacterChooseWindow();
            ChooseWindow.OnCloseWindow -= SetActiveFalseSwitchPanel;
			ChooseWindow.gameObject.SetActive(false);
            DestroyImmediate(_currentPrefab);
		    _characterCamera.gameObject.SetActive(false);
		}

	    public void SetActiveCharacterAvatar(bool val)
	    {
	        _characterCamera.gameObject.SetActive(val);
	    }
    }
}
