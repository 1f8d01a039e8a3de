/*
 * Fills one encyclopedia card slot from an item's collected star ranks. Star values pick which
 * bookmarks and card layers show, which border and star overlay sprites appear, and which picture
 * is drawn. Each sprite is looked up in the atlas list and set only if an atlas is found. Clicks
 * on the card are raised as FamiliarCardClicked with the slot's group ID, and the click handlers
 * are cleared when the object is destroyed.
 */
using NGUI.AtlasGenerator;
using System;
using UnityEngine;

namespace DRARITEC.Patrol.UI
{
    public sealed class EncyclopediaCollectableItemView : MonoBehaviour
    {
        private const string RegularCardBorder = "GUI_CardStandart";

        private const string RareFamiliarCardBorder = "GUI_CardRare";

        private const string RarePlantCardBorder = "GUI_CardPlant";

        private const string Star1 = "GUI_CardOneStars";

        private const string Star2 = "GUI_CardTwoStars";

        private const string Star3 = "GUI_CardThreeStars";

        [SerializeField]
        private GameObject[] _bookmarks;

        [SerializeField]
        private GameObject _emptyCard;

        [SerializeField]
        private GameObject[] _cards;

        [SerializeField]
        private UIButton _cardSelectionButton;

        [SerializeField]
        private UISprite _cardBorderTexture;

        [SerializeField]
        private UISprite _familiarTexture;
        
        [SerializeField]
        private UISprite _cardStarsTexture;

        [SerializeField]
        private UIDragScrollView _dragScrollView;

        /// <summary>
        /// The empty delegate lets the event be raised with no subscribers without a null check.
        /// </summary>
        public event Action<string> FamiliarCardClicked = delegate { };

        public string FamiliarGroupID { get; private set; }

        /// <summary>
        /// Star values are expected in 1..4. _bookmarks needs at least as many entries as the
        /// highest star, and _cards at least as many as Stars.Count.
        /// </summary>
        public void InitializeCollectableView(AtlasList atlasList, EncyclopediaCollectableItemData itemData, bool isPlant, UIScrollView dragScrollView)
        {
            FamiliarGroupID = itemData.CollectableGroupID;
            _dragScrollView.scrollView = dragScrollView;
            _emptyCard.SetActive(itemData.Stars.Count < 1);

            foreach (var bookmark in _bookmarks)
            {
                bookmark.SetActive(false);
            }

            foreach (var card in _cards)
            {
                card.SetActive(false);
            }
            
            // The lambda reads FamiliarGroupID when the click happens, not when the handler is
            // added.
            _cardSelectionButton.onClick.Add(new EventDelegate(() =>
            {
                FamiliarCardClicked(FamiliarGroupID);
            }));

            // An uncollected group stops here, so only the empty card shows and the border, stars
            // and picture keep their prefab state.
            if (itemData.Stars.Count < 1)
                return;

            for (int i = 0; i < itemData.Stars.Count; i++)
            {
                // Star n lights bookmark n-1 and the i-th star lights card i. For example, Stars
                // {1,3} turns on bookmarks 0 and 2 and cards 0 and 1.
                _bookmarks[itemData.Stars[i]-1].SetActive(true);
                _cards[i].SetActive(true);
            }

            // The atlas found for the regular border is also used for the rare and plant borders,
            // so all three sprites must sit in it.
            var cardsAtlas = atlasList.GetAtlasByTextureName(RegularCardBorder);

            if (cardsAtlas != null)
            { 
                _cardBorderTexture.atlas = cardsAtlas;
                // Rank 4 marks a rare card: plants get the plant border, familiars the rare
                // familiar border.
                if(isPlant)
                    _cardBorderTexture.SetSprite(itemData.Stars.Contains(4) ? RarePlantCardBorder : RegularCardBorder);
                else
                    _cardBorderTexture.SetSprite(itemData.Stars.Contains(4) ? RareFamiliarCardBorder : RegularCardBorder);
            }

            var starsAtlas = atlasList.GetAtlasByTextureName(Star1);

            if (starsAtlas != null)
            {
                _cardStarsTexture.atlas = starsAtlas;

                // A rare card hides the star overlay. Otherwise the highest of ranks 3, 2 and 1
                // wins: Stars {1,2} shows the two-star sprite.
                if (itemData.Stars.Count < 1 || itemData.Stars.Contains(4))
                { 
                    _cardStarsTexture.gameObject.SetActive(false);
                }
                else
                {
                    _cardStarsTexture.gameObject.SetActive(true);
                    if (itemData.Stars.Contains(3))
                        _cardStarsTexture.SetSprite(Star3);
                    else if (itemData.Stars.Contains(2))
                        _cardStarsTexture.SetSprite(Star2);
                    else if (itemData.Stars.Contains(1))
                        _cardStarsTexture.SetSprite(Star1);
                }    
            }

            // The picture atlas is looked up by the item's own sprite name, which the caller
            // builds from the item's texture.
            var famiilarAtlas = atlasList.GetAtlasByTextureName(itemData.SpriteName);

            if (famiilarAtlas != null)
            {
                _familiarTexture.atlas = famiilarAtlas;
                _familiarTexture.SetSprite(itemData.SpriteName);
            }
        }

        /// <summary>
        /// Removes the click handlers so the button keeps no closure that points at this destroyed
        /// view.
        /// </summary>
        void OnDestroy()
        {
            _cardSelectionButton.onClick.Clear();
        }
    }
}
