/*
 * Moves a car along a spline and mirrors its motion in boolean flags on Handler. While the traffic
 * controller reports the character on the road, reaching the current free stop point marks it busy
 * and eases speed to 0; when the character leaves, all stop points are freed and the car eases
 * back to 10. Any trigger entry stops the car at once.
 */
using System.Collections;
using DRARITEC.Animation;
using FluffyUnderware.Curvy.Controllers;
using UnityEngine;

namespace DRARITEC.Patrol.Environment
{
    public class CarAnimationController: BaseAnimationController
    {
        [SerializeField]
        private TrafficController _trafficController;
        [SerializeField]
        private SplineController _splineController;
        [SerializeField]
        private StopManager _stopManager;

        private bool _characterOnRoad;
        private Coroutine _speedRoutine;

        public void Start()
        {
            if (_trafficController != null)
            {
                // Subscribed here and removed in OnDestroy, so a destroyed car no longer reacts to
                // traffic changes.
                _trafficController.TrafficAction += ChangeCharacterState;
            }
        }

        public void OnDestroy()
        {
            if (_trafficController != null)
            {
                _trafficController.TrafficAction -= ChangeCharacterState;
            }
            base.OnDestroy();
        }

        /// <summary>
        /// The control point is matched by name against StopManager's first free stop point, or its
        /// first point when all are busy, so the car brakes only at that one point.
        /// </summary>
        public void StopObject(FluffyUnderware.Curvy.CurvySplineMoveEventArgs e)
        {
            var stopPoint = _stopManager.GetFreePoint();
            if (_characterOnRoad &&
                e.ControlPoint.name == stopPoint.name)
            {
                _stopManager.SetPointBusy(stopPoint);
                ChangeState(CarActionEnum.DecreaseSpeed);
            }
        }

        public void OnTriggerEnter(Collider other)
        {
            StopImmediately();
        }

        private void ChangeCharacterState(bool onRoad)
        {
            _characterOnRoad = onRoad;
            if (!onRoad)
            {
                _stopManager.SetAllPointFree();
                ChangeState(CarActionEnum.IncreaseSpeed);
            }
        }

        /// <summary>
        /// Each action sets its own flag and clears those of the phase it replaces; for example
        /// DecreaseSpeed sets SpeedDec and clears Run, while Stop clears every other flag.
        /// </summary>
        private void ChangeState(CarActionEnum currentAction)
        {
            switch (currentAction)
            {
                case CarActionEnum.DecreaseSpeed:
                    Handler["SpeedDec"] = true;
                    Handler["Run"] = false;
                    // Stops any running speed coroutine first so braking and acceleration never
                    // change Speed together.
                    if (_speedRoutine != null) StopCoroutine(_speedRoutine);
                    _speedRoutine = StartCoroutine(DecreaseSpeed());
                    break;
                case CarActionEnum.Stop:
                    Handler["Stop"] = true;
                    Handler["SpeedDec"] = false;
                    Handler["SpeedInc"] = false;
                    Handler["Run"] = false;
                    break;
                case CarActionEnum.IncreaseSpeed:
                    Handler["SpeedInc"] = true;
                    Handler["Stop"] = false;
                    if (_speedRoutine != null) StopCoroutine(_speedRoutine);
                    _speedRoutine = StartCoroutine(IncreaseSpeed());
                    break;
                case CarActionEnum.Run:
                    Handler["Run"] = true;
                    Handler["SpeedInc"] = false;
                    break;
            }
        }

        /// <summary>
        /// Adds 10 times deltaTime each frame, so from 0 the car reaches 10 in about one second (at
        /// 60 fps about 0.167 per frame); it clamps at 10 and switches to Run.
        /// </summary>
        private IEnumerator IncreaseSpeed()
        {
            while (_splineController.Speed < 10f)
            {
                _splineController.Speed += Time.deltaTime * 10;
                if (_splineController.Speed >= 10f)
                {
                    _splineController.Speed = 10f;
                    ChangeState(CarActionEnum.Run);
                    yield break;
                }
                yield return 0;
            }
        }

        private IEnumerator DecreaseSpeed()
        {
            // Runs only while Speed is at most 10, the cap IncreaseSpeed sets; from 10 at 30 fps
            // it loses about 0.33 per frame and reaches 0 in about 30 frames, then clamps and
            // switches to Stop.
            while (_splineController.Speed <= 10f)
            {
                _splineController.Speed -= Time.deltaTime * 10;
                if (_splineController.Speed <= 0f)
                {
                    _splineController.Speed = 0f;
                    ChangeState(CarActionEnum.Stop);
                    yield break;
                }
                yield return 0;
            }
        }

        private void StopImmediately()
        {
            _splineController.Speed = 0f;
            ChangeState(CarActionEnum.Stop);
        }
    }
}
