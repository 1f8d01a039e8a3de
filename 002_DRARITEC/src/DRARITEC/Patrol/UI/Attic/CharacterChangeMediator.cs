/*
 * Drives the attic character-selection panel. Initialize builds the panel from a prefab, wires its
 * buttons to handlers here and syncs it once with the current character, scene and GUI control
 * state, so it must run before any other member. Choosing a girl loads that character's clothes
 * into _currentClothesDatas, and arrow clicks step a wrapping index through them while the panel
 * previews each outfit. OK equips the outfit and switches the player's character. Buy goes through
 * a spend alert and, when hard currency runs short, through the bank, with the preview camera
 * hidden while those windows are open.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRARITEC.Patrol.Data.Definition.NPC;
using DRARITEC.Patrol.Data.Models;
using DRARITEC.Patrol.InteractiveObject;
using DRARITEC.Patrol.Interactivity.Character;
using DRARITEC.Patrol.Purchases;
using DRARITEC.Patrol.System;
using DRARITEC.Patrol.Warning;
using UnityDI;
using DRARITEC.Patrol.ClothesChanger;
using DRARITEC.Patrol.QuestScenarios.Actions;
using DRARITEC.Patrol.SceneManagement;
using DRARITEC.Patrol.Trade;
using UnityEngine;
using CurrencyType = DRARITEC.Patrol.Trade.CurrencyType;

namespace DRARITEC.Patrol.UI.Attic
{
    public class CharacterChangeMediator : IGuiPanel
    {
        /// <summary>
        /// Holds the clothes of the character last opened in ShowGirlsChoser; CurrentIndex points
        /// into this list.
        /// </summary>
        private List<ClothesData> _currentClothesDatas = new List<ClothesData>();

        private CharacterChoosePanel _choosePanel;

        /// <summary>
        /// Set when the GirlsAtticSelection control is off, and it stops Show from reactivating the
        /// panel on entering the attic.
        /// </summary>
        private bool _forcedDisable;

        private int _currentIndex;

        /// <summary>
        /// Wraps in both directions: with 3 entries, 3 becomes 0 and -1 becomes 2. A -1 returned by
        /// IndexOf also lands on the last entry.
        /// </summary>
        private int CurrentIndex
        {
            get
            {
                return _currentIndex;
            }
            set
            {
                if (value < 0)
                    value = _currentClothesDatas.Count - 1;

                _currentIndex = value%_currentClothesDatas.Count;
            }
        }

        #region Dependencies

        [Dependency]
        public PrefabsProvider PrefabsProvider { get; private set; }

        [Dependency]
        public PlayerModel PlayerModel { get; private set; }

        [Dependency]
        public GuiControlsManager GuiControlsManager { get; set; }

        [Dependency]
        public ISceneManager SceneManager { get; private set; }

        [Dependency]
        public ClothesSwitcherModel ClothesSwitcherModel { get; set; }

        [Dependency]
        public ClothesDB ClothesDb { get; set; }

        [Dependency]
        public AllertHelper AllertHelper{ get; set; }

        [Dependency]
        public CurrencyModel CurrencyModel { get; set; }

        [Dependency]
        public BankMediator BankMediator { get; set; }

        [Dependency]
        public NpcDB NpcDb { get; set; }

        #endregion

        public event Action OnConfirmWindowShown = delegate{};

        public GuiPanelID GuiPanelId
        {
            get
            {
                return GuiPanelID.ChoosePanel;
            }
        }

        public void Hide()
        {
            _choosePanel.gameObject.SetActive(false);
        }

        public void Initialize(Transform uiRoot)
        {
            // The panel component is looked up among the children of the new instance, and the
            // event wiring below is skipped if the prefab lacks it.
            _choosePanel =
                NGUITools.AddChild(
                    uiRoot.gameObject,
                    PrefabsProvider.CharacterChoosePanel.Value).GetComponentInChildren<CharacterChoosePanel>();
            if(_choosePanel != null)
            {
                _choosePanel.OnConfirmWindowShown += OnConfirmWindowOpened;
                _choosePanel.AlenkaButton.OnButtonClick += ShowGirlsChoser;
                _choosePanel.MashaButton.OnButtonClick += ShowGirlsChoser;
                _choosePanel.SnezhkaButton.OnButtonClick += ShowGirlsChoser;
                _choosePanel.VaryaButton.OnButtonClick += ShowGirlsChoser;

                _choosePanel.OnRightButtonClick += ShowNextClothes;
                _choosePanel.OnLeftButtonClick += ShowPreviousClothes;
                _choosePanel.OnOkButtonClick += PickClothes;
                _choosePanel.OnBuyButtonClick += BuyClothes;
                _choosePanel.OnCloseCharacterChooseWindow += SetCurrentClothes;

            }

            // Each subscription is followed by a direct call so the panel reflects state that
            // existed before Initialize ran.
            PlayerModel.OnCharacterChange += SetData;
            SetData();

            SceneManager.OnTeleportComplete += OnCompleteSceneLoad;
            OnCompleteSceneLoad(PlayerModel.LastVisitedTeleportName);

            GuiControlsManager.StateUpdated += OnGuiStateUpdated;
            OnGuiStateUpdated(
                GuiControlID.GirlsAtticSelection, GuiControlsManager.GetGuiControlState(GuiControlID.GirlsAtticSelection));
        }

        public void Show()
        {
            if(!_forcedDisable)
                _choosePanel.gameObject.SetActive(true);
        }

        public void SetData()
        {
            _choosePanel.SetData(PlayerModel.Character);
        }

        private void OnGuiStateUpdated(GuiControlID id, bool toTrue)
        {
            if(id != GuiControlID.GirlsAtticSelection)
                return;

            _forcedDisable = !toTrue;
            // The panel is visible only when the control is enabled and the player's last teleport
            // is the attic.
            _choosePanel.gameObject.SetActive(toTrue && PlayerModel.LastVisitedTeleportName == Teleport.TELEPORT_ATTIC);
        }


        private void OnCompleteSceneLoad(Teleport teleport)
        {
            // Show still honours _forcedDisable, while Hide always deactivates.
            if (teleport == Teleport.TELEPORT_ATTIC)
                Show();
            else
                Hide();
        }


        #region GIRLS_HANDLER

        private void OnConfirmWindowOpened()
        {
            OnConfirmWindowShown();
        }

        private void ShowGirlsChoser(CharacterType character)
        {
            string clothes = String.Empty;
            // The NPC name found for the character is passed through Localization.Get as the
            // displayed name. A character outside the four cases leaves the key empty.
            switch (character)
            {
                case CharacterType.Alyonka:
                    clothes =
                        NpcDb.Npces.FirstOrDefault(x => x.ID == InteractiveObjectID.NPC_Alyonka).Name;
                    break;
                case CharacterType.Varya:
                    clothes =
                        NpcDb.Npces.FirstOrDefault(x => x.ID == InteractiveObjectID.NPC_Varya).Name;
                    break;
                case CharacterType.Masha:
                    clothes =
                        NpcDb.Npces.FirstOrDefault(x => x.ID == InteractiveObjectID.NPC_Masha).Name;
                    break;
                case CharacterType.Snezha:
                    clothes =
                        NpcDb.Npces.FirstOrDefault(x => x.ID == InteractiveObjectID.NPC_Snejka).Name;
                    break;
            }
            // The preview opens with the clothes the character currently wears, looked up from the
            // switcher's entry for that character.
            _choosePanel.ShowCharacter(
                PlayerModel.GetCharacterPrefab(character, CharacterPlace.Attic),
                ClothesDb.GetClotehsData(ClothesSwitcherModel.GetCurrentClothes()[character]),
                Localization.Get(clothes));
            // The list and index are set after ShowCharacter, so the arrow handlers start from the
            // worn outfit.
            _currentClothesDatas = ClothesDb.ClothesDatas.Where(x => x.Character == character).ToList();
            CurrentIndex = _currentClothesDatas.IndexOf(ClothesDb.GetClotehsData(ClothesSwitcherModel.GetCurrentClothes()[character]));
        }

        private void ShowNextClothes()
        {
            // The setter wraps the index before both reads, and the panel shows Buy or OK
            // depending on whether the outfit is purchased.
            CurrentIndex++;
            _choosePanel.SetClothesToCurrentCharacter(
                _currentClothesDatas[CurrentIndex],
                ClothesSwitcherModel.Purchased(_currentClothesDatas[CurrentIndex].Name));
        }

        private void ShowPreviousClothes()
        {
            CurrentIndex--;
            _choosePanel.SetClothesToCurrentCharacter(
                _currentClothesDatas[CurrentIndex],
                ClothesSwitcherModel.Purchased(_currentClothesDatas[CurrentIndex].Name));
        }

        private void PickClothes()
        {
            // Equips the previewed outfit, makes its character the player's character and closes
            // the switch panel. The close event then runs SetCurrentClothes.
            ClothesSwitcherModel.SetClothes(_currentClothesDatas[CurrentIndex].Name);
            PlayerModel.Character = _currentClothesDatas[CurrentIndex].Character;
            _choosePanel.SetActiveFalseSwitchPanel();
        }

        private void BuyClothes()
        {
            // The preview camera is hidden while the spend alert is up. SwitchOnCharacterAvatar
            // turns it back on when the alert closes and unsubscribes itself, so it runs once per
            // subscription.
            _choosePanel.SetActiveCharacterAvatar(false);
            AllertHelper.AllertClosed += SwitchOnCharacterAvatar;

            AllertHelper.ShowSpendAllert(() =>
            {
                // Inside the alert callback the cost is checked against hard currency before
                // spending. On success the panel is refreshed with purchased true, which swaps Buy
                // for OK.
                if (CurrencyModel.GetCurrentCurrency(CurrencyType.Hard) >= _currentClothesDatas[_currentIndex].Cost)
                {
                    CurrencyModel.SpendCurrency(_currentClothesDatas[_currentIndex].Cost, CurrencyType.Hard);
                    ClothesSwitcherModel.BuyClothes(_currentClothesDatas[_currentIndex].Name);
                    _choosePanel.SetClothesToCurrentCharacter(
                        _currentClothesDatas[CurrentIndex],
                        ClothesSwitcherModel.Purchased(_currentClothesDatas[CurrentIndex].Name));
                    _choosePanel.SetActiveCharacterAvatar(true);
                }
                else
                {
                    // When currency is short, a bank alert follows, and if the bank is opened,
                    // OnShowBank keeps the preview hidden until the bank hides.
                    _choosePanel.SetActiveCharacterAvatar(false);
                    AllertHelper.AllertClosed += SwitchOnCharacterAvatar;
                    AllertHelper.OnBankMediatorShow += OnShowBank;
                    AllertHelper.ShowAllertToBank(Patrol.Trade.CurrencyType.Hard);
                }
            });
        }

        private void SwitchOnCharacterAvatar()
        {
            AllertHelper.AllertClosed -= SwitchOnCharacterAvatar;
            _choosePanel.SetActiveCharacterAvatar(true);
        }

        /// <summary>
        /// Each bank handler removes itself on its first call, so one purchase attempt restores the
        /// camera once.
        /// </summary>
        private void OnShowBank(Patrol.Purchases.CurrencyType currencyType)
        {
            AllertHelper.OnBankMediatorShow -= OnShowBank;
            _choosePanel.SetActiveCharacterAvatar(false);
            BankMediator.OnHide += OnCloseBank;
        }

        private void OnCloseBank()
        {
            BankMediator.OnHide -= OnCloseBank;
            _choosePanel.SetActiveCharacterAvatar(true);
        }

        private void SetCurrentClothes()
        {
            // Reapplies the worn outfit of the character whose list is loaded, marked as
            // purchased, so the shared material no longer shows an unbought preview after closing.
            _choosePanel.SetClothesToCurrentCharacter(
                ClothesDb.GetClotehsData(ClothesSwitcherModel.GetCurrentClothes()[_currentClothesDatas[0].Character]),
                true);
        }

        #endregion
    }
}
