/*
 * Drives the dialogue UI. Initialize instantiates the dialogue prefab under the UI root, hides its
 * views and wires button and typewriter callbacks, so it must run before any other method.
 * ShowMessage resolves the speaker through NpcDb and opens the player or NPC panel with its
 * continue button hidden; when the typewriter finishes the button appears, and clicking it hides
 * both panels, clears _isShown and raises ContinueButtonClicked.
 */
using System;
using DRARITEC.Patrol.Data.Definition.NPC;
using DRARITEC.Patrol.Data.Models;
using DRARITEC.Patrol.System;
using DRARITEC.Patrol.UI;
using JetBrains.Annotations;
using UnityDI;
using UnityEngine;

namespace DRARITEC.Patrol.Dialogues
{
    public class DialogueMediator : IDependent, IGuiPanel
    {
        /// <summary>
        /// Starts with an empty handler so raising it needs no null check; fired after a shown
        /// message is dismissed.
        /// </summary>
        public event Action ContinueButtonClicked = () => { };

        [Dependency, UsedImplicitly]
        public PrefabsProvider PrefabsProvider { get; set; }
        
        [Dependency, UsedImplicitly]
        public NpcDB NpcDb { private get; set; }
        
        [Dependency, UsedImplicitly]
        public PlayerModel PlayerModel { private get; set; }
        
        private DialogueMainView _dialogueMainView;
        
        private DialogueMessageView _pcMessage;
        private DialogueMessageView _npcMessage;
        private DialogueTooltipView _tooltip;

        /// <summary>
        /// True from ShowMessage until the continue click; the tooltip does not affect it.
        /// </summary>
        private bool _isShown;

        public void OnInjected()
        {
            
        }

        /// <summary>
        /// Removes the callbacks added in Initialize; calling it before Initialize would
        /// dereference null views.
        /// </summary>
        public void OnDispose()
        {
            _pcMessage.ContinueButton.onClick.Clear();
            _npcMessage.ContinueButton.onClick.Clear();
            
            _pcMessage.Typewriter.onFinished.Clear();
            _npcMessage.Typewriter.onFinished.Clear();
        }

        /// <summary>
        /// Uses a fixed NPC id with showImage false, so the looked-up character is ignored and the
        /// tooltip title with no portrait is shown.
        /// </summary>
        public void ShowMessage(string text, bool isSelfMessage, bool isPhoneMessage)
        {
            ShowMessage (InteractiveObject.InteractiveObjectID.NPC_Alyonka, text, isSelfMessage, isPhoneMessage, false);
        }

        public void ShowMessage (InteractiveObject.InteractiveObjectID id, string text, bool isSelfMessage, bool isPhoneMessage)
        {
            ShowMessage (id, text, isSelfMessage, isPhoneMessage, true);
        }

        public void ShowMessage(InteractiveObject.InteractiveObjectID id, string text, bool isSelfMessage, bool isPhoneMessage, bool showImage)
        {
            // A message still open is closed with an error log rather than queued, so the new call
            // always replaces it.
            CheckShown();
            _isShown = true;
            
            Texture2D portrait = Texture2D.blackTexture;

            text = Localization.Get(text);
            string name;
            
            // For self messages the speaker is the player's character from PlayerModel and id is
            // not used.
            var character = isSelfMessage ? NpcDb.Get(PlayerModel.Character) : NpcDb.Get(id);
            // Portrait and name come from the character only when it exists and showImage is true;
            // otherwise the name is the localized tooltip title and the portrait is null.
            if (character != null && showImage != false)
            {
                portrait = isPhoneMessage ? character.PhonePortrait : character.RegularPortrait;
                name = Localization.Get(character.Name);
            }
            else
            {
                name = Localization.Get("SCRIPTABLE_TEXTDB_TEXT_TOOLTIP");
                portrait = null;
            }
            
            // isSelfMessage also picks the panel: player messages go to the PC view, all others to
            // the NPC view.
            if (isSelfMessage)
            {
                ShowPcMessage(name, portrait, text);
            }
            else
            {
                ShowNpcMessage(name, portrait, text);
            }
        }

        /// <summary>
        /// Independent of _isShown: it can open alongside a message and restarts its typewriter on
        /// each call.
        /// </summary>
        public void ShowTooltip(string text)
        {
            text = Localization.Get(text);
            
            _tooltip.gameObject.SetActive(true);
            _tooltip.MessageText.text = text;
            _tooltip.Typewriter.ResetToBeginning();
            _tooltip.Typewriter.enabled = true;
        }

        public void HideTooltip()
        {
            _tooltip.gameObject.SetActive(false);
        }

        private void ShowPcMessage(string name, Texture2D portrait, string text)
        {
            text = Localization.Get(text);
            name = Localization.Get(name);
            
            _pcMessage.gameObject.SetActive(true);
            _pcMessage.Name.text = name;
            _pcMessage.MessageText.text = text;
            // Resetting and enabling the typewriter restarts the reveal; its onFinished callback
            // then shows the continue button, which stays hidden until then.
            _pcMessage.Typewriter.ResetToBeginning();
            _pcMessage.Typewriter.enabled = true;
            _pcMessage.Portrait.mainTexture = portrait;
            _pcMessage.ContinueButton.gameObject.SetActive(false);
            SetInputInterruption(true);
        }

        private void ShowNpcMessage(string name, Texture2D portrait, string text)
        {
            name = Localization.Get(name);
            text = Localization.Get(text);
            
            _npcMessage.gameObject.SetActive(true);
            _npcMessage.Name.text = name;
            _npcMessage.Portrait.mainTexture = portrait;
            _npcMessage.MessageText.text = text;
            _npcMessage.Typewriter.ResetToBeginning();
            _npcMessage.Typewriter.enabled = true;
            _npcMessage.ContinueButton.gameObject.SetActive(false);
            SetInputInterruption(true);
        }

        private void SetInputInterruption(bool toTrue)
        {
            try
            {
            }
            catch
            {
            }
        }

        /// <summary>
        /// Called before every ShowMessage; hides both panels and the tooltip only when a message
        /// is still flagged as shown.
        /// </summary>
        private void CheckShown()
        {
            if (_isShown)
            {
                Debug.LogError("Another Message is showing now. Change your call order!");
                _pcMessage.gameObject.SetActive(false);
                _npcMessage.gameObject.SetActive(false);
                HideTooltip();
            }
        }

        private void OnMessageContinueButtonClick()
        {
            // Ignores clicks when nothing is shown, so a second click cannot raise
            // ContinueButtonClicked twice.
            if (!_isShown) return;

            SetInputInterruption(false);
            _isShown = false;
            _pcMessage.gameObject.SetActive(false);
            _npcMessage.gameObject.SetActive(false);
            ContinueButtonClicked();
        }

        private void OnPcTypewritingFinished()
        {
            _pcMessage.ContinueButton.gameObject.SetActive(true);
        }

        private void OnNpcTypewritingFinished()
        {
            _npcMessage.ContinueButton.gameObject.SetActive(true);
        }

        public void Initialize(Transform uiRoot)
        {
            _dialogueMainView = NGUITools.AddChild(uiRoot.gameObject, PrefabsProvider.Dialogue.Value).GetComponent<DialogueMainView>();
            _dialogueMainView.gameObject.name = PrefabsProvider.Dialogue.Value.name;
            _pcMessage = _dialogueMainView.PcMessageView;
            _npcMessage = _dialogueMainView.NpcMessageView;
            _tooltip = _dialogueMainView.TooltipView;
            
            _pcMessage.gameObject.SetActive(false);
            _npcMessage.gameObject.SetActive(false);
            _tooltip.gameObject.SetActive(false);
            
            // Both panels share one continue handler, so the flow after a click is the same for
            // player and NPC messages.
            _pcMessage.ContinueButton.onClick.Add(new EventDelegate(OnMessageContinueButtonClick));
            _npcMessage.ContinueButton.onClick.Add(new EventDelegate(OnMessageContinueButtonClick));
            
            _pcMessage.Typewriter.onFinished.Add(new EventDelegate(OnPcTypewritingFinished));
            _npcMessage.Typewriter.onFinished.Add(new EventDelegate(OnNpcTypewritingFinished));
        }

        public GuiPanelID GuiPanelId { get { return GuiPanelID.Dialogue; } }
        public void Show() { }
        public void Hide() { }
    }
}
