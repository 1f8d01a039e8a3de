/*
 * Builds the familiar and plant pages of the collection encyclopedia as grids of card prefabs,
 * with one card for each PediaCollected entry of each group type. BuildTabs first measures both
 * scroll views and sizes their drag areas, then stores the atlas list and data, then fills each
 * grid. RebuildItems clears the grids and repeats this. Each card's info button looks its group up
 * again in the stored list and raises CollectableInfoRequested with the group name. The close and
 * fader buttons both raise OnCloseButtonClick.
 */
namespace DRARITEC.Patrol.UI.FamiliarPedia
{
    using global::System;
    using global::System.Collections.Generic;
    using Data.Definition;
    using DRARITEC.Patrol.Helpers;
    using NGUI.AtlasGenerator;
    using global::System.Linq;
    using UI;
    using UnityDI.SceneObjectBinding;
    using UnityEngine;

    public class FamiliarPediaView : MonoBehaviour
    {
        #region Fields

        /// <summary>
        /// The x index is compared before it is incremented, so x runs 0, 1, 2, 3 before wrapping
        /// and each grid row holds four cards.
        /// </summary>
        private const int PediaMaxColumn = 3;

        /// <summary>
        /// A group counts as rare when the first entry of its Stars list equals this star rank.
        /// </summary>
        private const int RareCard = 4;

        /// <summary>
        /// Both events start with an empty handler, so they can be raised with no null check even
        /// when nobody has subscribed.
        /// </summary>
        public event Action OnCloseButtonClick = () =>
        {
        };

        [SerializeField]
        private UIGrid _famGrid;

        [SerializeField]
        private UIGrid _plantGrid;

        [SerializeField]
        private UIGrid _fairyGrid;

        [SerializeField]
        protected UIScrollView _famScrollView;

        [SerializeField]
        protected UIScrollView _plantScrollView;

        [SerializeField]
        protected UIWidget _famDragger;

        [SerializeField]
        protected UIWidget _plantDragger;

        [SerializeField]
        private GameObject _cardGrid;

        [SerializeField]
        private UIButton _closeButton;

        [SerializeField]
        private UIButton _faderButton;

        public event Action<string> CollectableInfoRequested = x =>
        {
        };

        /// <summary>
        /// Kept so ShowInformation can match a clicked card back to its entry. Every BuildTabs call
        /// replaces it.
        /// </summary>
        private List<PediaCollected> _pediaCollected;

        private AtlasList _atlasList;

        /// <summary>
        /// InitScrolling sets these flags to remember which scroll views it switched on and must
        /// switch off again.
        /// </summary>
        private bool _famScrollViewActivating;

        private bool _plantScrollViewActivating;

        #endregion Fields

        #region Methods

        public void Start()
        {
            this._closeButton.onClick.Add(new EventDelegate(() => this.OnCloseButtonClick()));
            this._faderButton.onClick.Add(new EventDelegate(() => this.OnCloseButtonClick()));
        }

        public void BuildTabs(AtlasList atlasList, List<PediaCollected> pediaCollected)
        {
            // This runs before any cards are created, so the drag areas are sized from the scroll
            // views as they are before this build fills the grids.
            this.InitScrolling();
            this._atlasList = atlasList;
            this._pediaCollected = pediaCollected;
            this.BuildTab(this._famGrid, pediaCollected.Where(x => x.CollectibleGroupType == CollectibleGroup.CollectibleGroupType.Familiars));
            this.BuildTab(this._plantGrid, pediaCollected.Where(x => x.CollectibleGroupType == CollectibleGroup.CollectibleGroupType.Plants));
        }

        public void RebuildItems(AtlasList atlasList, List<PediaCollected> pediaCollected)
        {
            GameUtils.DeleteChildrenSoftly(this._famGrid.transform);
            GameUtils.DeleteChildrenSoftly(this._plantGrid.transform);

            this.BuildTabs(atlasList, pediaCollected);
        }

        /// <summary>
        /// Cards are placed by hand from the grid's cell size: x grows to the right and rows go
        /// downward (negative local y). Entries with an empty Stars list still get a card, but it
        /// stays in its prefab state and never receives a GroupName here.
        /// </summary>
        private void BuildTab(UIGrid grid, IEnumerable<PediaCollected> items)
        {
            int gridXIndex = 0;
            int gridYIndex = 0;

            foreach (var collectableGroup in items)
            {
                GameObject gridItem = NGUITools.AddChild(grid.gameObject, this._cardGrid);
                gridItem.SetActive(true);
                gridItem.transform.localPosition = new Vector2(grid.cellWidth * gridXIndex, -1 * grid.cellHeight * gridYIndex);

                CardView gridCard = gridItem.GetComponent<CardView>();

                // The lambda captures gridCard, so each button reports its own card.
                gridCard.ShowCardInfoButton.onClick.Add(new EventDelegate(() => this.ShowInformation(gridCard)));

                if (collectableGroup.Stars.Any())
                {
                    this.BuildCardGroup(gridCard, collectableGroup);
                }

                if (gridXIndex < FamiliarPediaView.PediaMaxColumn)
                {
                    gridXIndex++;
                }
                else
                {
                    gridXIndex = 0;
                    gridYIndex++;
                }
            }
        }

        private void ShowInformation(CardView card)
        {
            // This matches on GroupName, which BuildCardGroup sets only for cards with at least
            // one star. A click on any other card can end in the warning branch.
            PediaCollected groupCard = this._pediaCollected.FirstOrDefault(x => x.GroupName == card.GroupName);

            if (groupCard == null)
            {
                UnityEngine.Debug.LogWarning("We can't find element with name " + card.NameValue.text);
                return;
            }

            this.CollectableInfoRequested(groupCard.GroupName);
        }

        /// <summary>
        /// Resets a card to its hidden state. Every tab is turned off, and every card face goes
        /// back to the standard shirt sprite and is made inactive, so only faces that
        /// BuildCardGroup enables again will show.
        /// </summary>
        private void RebuildCard(CardView card)
        {
            foreach (GameObject tab in card.Tabs)
            {
                tab.gameObject.SetActive(false);
            }

            foreach (UISprite spriteCard in card.Cards)
            {
                spriteCard.spriteName = card.StandartCardShirtSpriteName;
                spriteCard.gameObject.SetActive(false);
            }
        }

        private void BuildCardGroup(CardView card, PediaCollected groupCard)
        {
            this.RebuildCard(card);

            card.EmptyCard.SetActive(false);
            card.GroupName = groupCard.GroupName;

            // Stars entry i drives face i. Its value, the star rank, indexes StarsTextures, Tabs
            // and RangePicturesName, so every rank must fit those arrays and Stars must not be
            // longer than Cards. For example, Stars [1, 3] shows faces 0 and 1 and turns on tab 1
            // and tab 3.
            for (int i = 0; i < groupCard.Stars.Count; i++)
            {
                int rangeStar = groupCard.Stars[i];
                card.Cards[i].gameObject.SetActive(true);
                card.Stars[i].spriteName = card.StarsTextures[rangeStar];
                card.Tabs[rangeStar].SetActive(true);

                if (groupCard.CollectibleGroupType == CollectibleGroup.CollectibleGroupType.Plants)
                {
                    // Plants use their own shirt sprite and hide the star icon.
                    this.SetPlantOptions(ref card, i);
                }

                card.NameValue.text = Localization.Get(groupCard.Name);
                this.SetCardSprite(ref card, i, groupCard.RangePicturesName[rangeStar]);
            }

            // This is checked after the loop, so for a rare first card the rare shirt replaces
            // whatever the loop set on face 0, including a plant shirt.
            if (groupCard.Stars.FirstOrDefault() == FamiliarPediaView.RareCard)
            {
                this.SetRareOptions(ref card);
            }
        }

        private void SetRareOptions(ref CardView card)
        {
            card.Cards[0].spriteName = card.RareCardShirtSpriteName;
        }

        private void SetPlantOptions(ref CardView card, int i)
        {
            card.Cards[i].spriteName = card.PlantCardShirtSpriteName;
            card.Stars[i].gameObject.SetActive(false);
        }

        private void SetCardSprite(ref CardView card, int i, string rangeTexture)
        {
            // When no atlas holds the texture, the sprite name is still applied against the
            // picture's current atlas.
            UIAtlas spriteAtlas = this._atlasList.GetAtlasByTextureName(rangeTexture);

            if (spriteAtlas != null)
            {
                card.Pictures[i].atlas = spriteAtlas;
            }

            card.Pictures[i].spriteName = rangeTexture;
        }

        /// <summary>
        /// Inactive scroll views are switched on so their bounds can be recomputed and copied into
        /// the dragger widgets, then switched back off. Views that were already active stay active.
        /// The flags are cleared at the end so the next call starts fresh.
        /// </summary>
        private void InitScrolling()
        {
            if (!this._famScrollView.gameObject.activeSelf)
            {
                this._famScrollView.gameObject.SetActive(true);
                this._famScrollViewActivating = true;
            }

            if (!this._plantScrollView.gameObject.activeSelf)
            {
                this._plantScrollView.gameObject.SetActive(true);
                this._plantScrollViewActivating = true;
            }

            this._famScrollView.InvalidateBounds();
            this._plantScrollView.InvalidateBounds();
            this._famDragger.SetRect(this._famScrollView.bounds.min.x, this._famScrollView.bounds.min.y, this._famScrollView.bounds.size.x, this._famScrollView.bounds.size.y);
            this._plantDragger.SetRect(this._plantScrollView.bounds.min.x, this._plantScrollView.bounds.min.y, this._plantScrollView.bounds.size.x, this._plantScrollView.bounds.size.y);

            if (this._famScrollViewActivating)
            {
                this._famScrollView.gameObject.SetActive(false);
            }

            if (this._plantScrollViewActivating)
            {
                this._plantScrollView.gameObject.SetActive(false);
            }

            this._famScrollViewActivating = false;
            this._plantScrollViewActivating = false;
        }
        #endregion
    }
}
