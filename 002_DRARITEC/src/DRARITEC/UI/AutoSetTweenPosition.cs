/*
 * Moves a widget in from the side set in _locationState when it starts. The anchor offsets are
 * shifted by the widget's own height or width toward that side. The TweenPosition then runs from
 * the shifted spot back by the same distance. SetAnchors must run before SetTweenPosition, because
 * the tween's start is read from the position the anchors produce.
 */
using UnityEngine;

namespace DRARITEC.UI
{
	[RequireComponent(typeof(TweenPosition), typeof(UIWidget))]
	public class AutoSetTweenPosition : MonoBehaviour 
	{
		enum LocationState
		{
			Up,
			Down,
			Left,
			Right,
		}
		
		[SerializeField]
		LocationState _locationState;
		
		UIWidget _uiWidget;
		TweenPosition _tweenPosition;
		
		/// <summary>
		/// These are captured before the anchors are rewritten, so every offset and tween distance
		/// uses the widget's starting size.
		/// </summary>
		int _widgetHeight;
		int _widgetWidth;
		
		// Use this for initialization
		public void Start () 
		{
			_uiWidget = GetComponent<UIWidget>();
			_tweenPosition = GetComponent<TweenPosition>();
			
			_widgetHeight = _uiWidget.height;
			_widgetWidth = _uiWidget.width;
			
			SetAnchors();
			SetTweenPosition();
		}
		
		void SetAnchors()
		{			
			// A widget without anchors only logs an error; the rest of the method still runs.
			if(!_uiWidget.isAnchored)
				Debug.LogError(this.name +" not set anchor");
			
			_uiWidget.UpdateAnchors();
			
			
			switch(_locationState)
			{
			case LocationState.Up:
				_uiWidget.topAnchor.absolute = _widgetHeight;
				_uiWidget.bottomAnchor.absolute = 0;
				break;
				
			case LocationState.Down:
				_uiWidget.topAnchor.absolute = 0;
				_uiWidget.bottomAnchor.absolute = -_widgetHeight;
				break;
				
			case LocationState.Left:
				_uiWidget.leftAnchor.absolute = -_widgetWidth;
				_uiWidget.rightAnchor.absolute = 0;
				break;
				
			case LocationState.Right:
				_uiWidget.leftAnchor.absolute = 0;
				_uiWidget.rightAnchor.absolute = _widgetWidth;
				break;
			}
			// Applies the new offsets so that localPosition, read next by SetTweenPosition,
			// already reflects them.
			_uiWidget.UpdateAnchors();
		}
		
		void SetTweenPosition()
		{
			_tweenPosition.from = transform.localPosition;
			
			switch(_locationState)
			{
			case LocationState.Up:
				// Example: with a height of 100 and a local y of 300, the tween runs from y 300 to
				// y 200.
				_tweenPosition.to = transform.localPosition - new Vector3(0, _widgetHeight, 0);
				break;
				
			case LocationState.Down:
				_tweenPosition.to = transform.localPosition + new Vector3(0, _widgetHeight, 0);
				break;
				
			case LocationState.Left:
				_tweenPosition.to = transform.localPosition + new Vector3(_widgetWidth, 0, 0);
				break;
				
			case LocationState.Right:
				_tweenPosition.to = transform.localPosition - new Vector3(_widgetWidth, 0, 0);
				break;
			}
		}
	}
}
