/*
 * Drives a road crossing's lights from a trigger volume. When something enters, TrafficAction is
 * raised with true and the main light runs through yellow to red, which also turns the pedestrian
 * light green. When it leaves, TrafficAction is raised with false and the light runs through
 * yellow to green, with the pedestrian light back to red. Both transitions run as coroutines
 * through WaitYellow. Each trigger handler keeps its own coroutine handle, so a repeat of the same
 * event restarts its own timer.
 */
using UnityEngine;
using System.Collections;
using System;

namespace DRARITEC.Patrol.Environment
{
    public class TrafficController : MonoBehaviour
    {
        [SerializeField]
        GameObject _trafficLight_P_Red;
        [SerializeField]
        GameObject _trafficLight_P_Green;
        [SerializeField]
        GameObject _trafficLight_Red;
        [SerializeField]
        GameObject _trafficLight_Yellow;
        [SerializeField]
        GameObject _trafficLight_Green;
        [SerializeField]
        float _yellowWaitTime = 1f;

        /// <summary>
        /// Starts with an empty handler so the trigger methods can invoke it without a null check
        /// when nobody has subscribed.
        /// </summary>
        public event Action<bool> TrafficAction = (x) => { };
        IEnumerator _stopCarTraffic;
        IEnumerator _startCarTraffic;

        public void Start()
        {
            SwitchSmallTrafficLight(false);
            SwitchMainTrafficLight(TrafficColor.Green);
        }

        public void OnTriggerEnter(Collider other)
        {
            // Only the previous stop sequence is cancelled here. A start sequence begun by an
            // earlier exit keeps running, and whichever coroutine finishes last sets the final
            // colour.
            if (_stopCarTraffic != null)
                StopCoroutine(_stopCarTraffic);

            TrafficAction(true);
            _stopCarTraffic = WaitYellow(true);
            StartCoroutine(_stopCarTraffic);
        }

        public void OnTriggerExit(Collider other)
        {
            if (_startCarTraffic != null)
                StopCoroutine(_startCarTraffic);

            TrafficAction(false);
            _startCarTraffic = WaitYellow(false);
            StartCoroutine(_startCarTraffic);
        }


        private void SwitchSmallTrafficLight(bool onRoad)
        {
            _trafficLight_P_Red.SetActive(!onRoad);
            _trafficLight_P_Green.SetActive(onRoad);
        }

        IEnumerator WaitYellow(bool onRoad)
        {
            // Adds frame time until the total reaches _yellowWaitTime. With 1 second at 60 fps
            // that is about 60 frames of yellow. A zero wait sets the final colour in the same
            // call that set yellow.
            float timer = 0f;
            SwitchMainTrafficLight(TrafficColor.Yellow);
            while (timer <= _yellowWaitTime)
            {
                timer += Time.deltaTime;
                if (timer >= _yellowWaitTime)
                {
                    SwitchMainTrafficLight(onRoad ? TrafficColor.Red : TrafficColor.Green);
                    yield break; 
                }
                else
                    yield return 0;
            }
        }

        private void SwitchMainTrafficLight(TrafficColor color)
        {
            switch (color)
            {
                case TrafficColor.Red:
                    {
                        SwitchSmallTrafficLight(true);
                        _trafficLight_Red.SetActive(true);
                        _trafficLight_Green.SetActive(false);
                        _trafficLight_Yellow.SetActive(false);
                    }
                    break;
                case TrafficColor.Yellow:
                    {
                        _trafficLight_Red.SetActive(false);
                        _trafficLight_Green.SetActive(false);
                        _trafficLight_Yellow.SetActive(true);
                    }
                    break;
                case TrafficColor.Green:
                    {
                        SwitchSmallTrafficLight(false);
                        _trafficLight_Red.SetActive(false);
                        _trafficLight_Green.SetActive(true);
                        _trafficLight_Yellow.SetActive(false);                       
                    }
                    break;
            }
        }
    }
}
