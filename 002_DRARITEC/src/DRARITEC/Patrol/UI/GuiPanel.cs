/*
 * Turns a prefab panel into one driven by NGUI buttons. On Start, each configured show button is
 * bound to raise GuiPanelShowRequested with the target ID from its definition, which may name a
 * different panel. Each hide button raises GuiPanelHideRequested with this panel's own ID. A click
 * never toggles the panel directly: whoever listens, such as GuiRoot, calls Show or Hide, and
 * those only switch the GameObject on or off. OnDestroy clears the click lists of the same buttons
 * again.
 */
namespace DRARITEC.Patrol.UI
{
	using global::System;
	using global::System.Linq;
	using UnityEngine;

	public class GuiPanel : MonoBehaviour, IGuiPanel
	{
		[SerializeField]
		private GuiPanelID _guiPanelId;
		[SerializeField]
		private GuiPanelActivatorDefinition[] _showButtons;
		[SerializeField]
		private UIButton[] _hideButtons;

		/// <summary>
		/// The empty delegates let OnShowButtonClick and OnHideButtonClick raise these events even
		/// when nothing has subscribed.
		/// </summary>
		public event Action<GuiPanelID> GuiPanelShowRequested = delegate {};
		public event Action<GuiPanelID> GuiPanelHideRequested = delegate {};

		public void Initialize(Transform uiRoot)
		{
			
		}

		public GuiPanelID GuiPanelId
		{
			get
			{
				return _guiPanelId;
			}
		}

		public void Show()
		{
			gameObject.SetActive(true);
		}

		public void Hide()
		{
			gameObject.SetActive(false);
		}

		private void Start()
		{
			foreach(var showButton in _showButtons.Where(showButton => showButton.UiButton != null))
			{
				SetOnClickHandler(showButton.UiButton, showButton.GuiPanelId);
			}
			foreach(var hideButton in _hideButtons.Where(hideButton => hideButton != null))
			{
				hideButton.onClick.Add(new EventDelegate(OnHideButtonClick));
			}
		}


		/// <summary>
		/// Passing id as a parameter gives each closure its own copy, so every button asks for its
		/// own target.
		/// </summary>
		private void SetOnClickHandler(UIButton button, GuiPanelID id)
		{
			button.onClick.Add(new EventDelegate(() =>
			                                     {
				OnShowButtonClick(id);
			}));
		}

		private void OnShowButtonClick(GuiPanelID guiPanelId)
		{
			GuiPanelShowRequested(guiPanelId);
		}

		private void OnHideButtonClick()
		{
			GuiPanelHideRequested(_guiPanelId);
		}

		private void OnDestroy()
		{
			foreach(var showButton in _showButtons.Where(showButton => showButton.UiButton != null))
			{
				// Clear removes every delegate on the button, including any added by other code.
				showButton.UiButton.onClick.Clear();
			}
			foreach(var closeButton in _hideButtons.Where(closeButton => closeButton != null))
			{
				closeButton.onClick.Clear();
			}
		}
	}
}
