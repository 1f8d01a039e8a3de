/*
 * Sets the size of the UIWidget on the same object from pixelSize every frame, in edit mode too.
 * Each axis can be turned off, and values are rounded to whole pixels.
 */
using UnityEngine;

namespace NGUI.Multiresolution
{
    [ExecuteInEditMode]
    public class UIResize : MonoBehaviour
    {
        public Vector2          pixelSize = Vector2.one;
        public bool             ChangeWidth = true;
        public bool             ChangeHeight = true;
        [SerializeField]
        [HideInInspector]
        private UIWidget        _widget;

		void Awake()
		{
			_widget = GetComponent<UIWidget>();
		}

		/// <summary>
		/// Applies the size once on Start so it is in place before the first regular Update.
		/// </summary>
		void Start()
		{
			Update();
		}

		void Update()
		{
			if (_widget != null)
			{
			    if (ChangeWidth)
			        _widget.width = Mathf.RoundToInt(pixelSize.x);

			    if (ChangeHeight)
			        _widget.height = Mathf.RoundToInt(pixelSize.y);
			}
		}
	}
}
