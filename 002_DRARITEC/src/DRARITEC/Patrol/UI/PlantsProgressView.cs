/*
 * World-space progress bar for cutting a plant. Each time it is enabled, it sets the icon to
 * _state1 and starts a coroutine that drains the bar over _duration seconds, switching icon
 * sprites every _effectTick. When the time runs out, it deactivates itself and raises
 * CutProgressComplete. Update turns it to face the camera every frame.
 */
using System;
using System.Collections;

using UnityDI;
using UnityDI.SceneObjectBinding;

using UnityEngine;

namespace DRARITEC.Patrol.UI
{
	public class PlantsProgressView : SceneObject
	{
		[SerializeField]
		private GameObject _plantsProgressBarPanel;

		[SerializeField]
		private UIProgressBar _plantsProgressBar;

		[SerializeField]
		private float _duration = 1;

		[SerializeField]
		private UISprite _icon;

		[SerializeField]
		private float _effectTick = 0.05f;

		[SerializeField]
		private string _state1;

		[SerializeField]
		private string _state2;

		[SerializeField]
		private string _state3;

		private int _currentState;

		private Action _cutProgressComplete = () => {};

		public event Action CutProgressComplete
		{
			add { _cutProgressComplete += value; }
			remove { _cutProgressComplete -= value; }
		}

		[Dependency]
		public Camera Camera { private get; set; }

		private void OnEnable()
		{
			_currentState = 1;
			RechangeOnState(_state1);
			StartProgress();
		}

		private void Update()
		{
			transform.LookAt(Camera.transform.position);
		}

		private IEnumerator UpdateProgressBar()
		{
			float tickInc = 0;
			// The timer counts down from _duration by each frame's deltaTime; the loop ends once
			// it reaches 0 or below.
			for (float timer = _duration; timer > 0; timer -= Time.deltaTime)
			{
				tickInc = tickInc + Time.deltaTime;
				if (tickInc > _effectTick)
				{
					// Trace from OnEnable's state 1: the first tick moves to 2, which shows
					// _state3, then 3 shows _state1, then the counter wraps to 1, which shows
					// _state2, and the cycle goes on.
					if (_currentState == 3) _currentState = 0;
					_currentState++;
					ChangeState();
					tickInc = 0;
				}

				// Example: with _duration 1, after 0.25 s the timer is 0.75 and the bar shows
				// 0.75; the last value set is above 0, because the loop exits before setting it.
				float percent = timer / _duration;
				_plantsProgressBar.value = percent;
				yield return 0;
			}

			DisableProgressBar();

		}

		private void StartProgress()
		{
			StartCoroutine(UpdateProgressBar());
		}

		private void DisableProgressBar()
		{
			// Deactivating first means that enabling the object again runs OnEnable, which resets
			// the icon and restarts the progress.
			gameObject.SetActive(false);
			_cutProgressComplete();
		}

		private void ChangeState()
		{
			switch (_currentState)
			{
				case 1:
					RechangeOnState(_state2);
					break;
				case 2:
					RechangeOnState(_state3);
					break;
				case 3:
					RechangeOnState(_state1);
					break;
			}
		}

		private void RechangeOnState(string state)
		{
			_icon.spriteName = state;
		}
	}
}
