/*
 * Holds the current light cycle and weather and raises an event on each assignment, even when the
 * value is the same. The light cycle comes from the local clock and configured hour boundaries,
 * and it reschedules itself for the next boundary. The weather is re-rolled at random intervals
 * from project settings, falling back to clear when regular weather change is off in the saved
 * game state. Both values are computed lazily if read while unset, and forced switches hold until
 * the next timer fires.
 */
using DRARITEC.Patrol.Data.Definition;
using DRARITEC.Patrol.TimeManagement;
using System;
using UnityDI;
using UnityEngine;
using DRARITEC.Patrol.Data.Models;
using DRARITEC.Patrol.Data.State;
using DRARITEC.Patrol.QuestScenarios.Actions;
using DRARITEC.Patrol.SceneManagement;

namespace DRARITEC.Patrol.Nature
{
    public class NatureController : IDependent
    {
        private LightCycle _lCycle;
        private Weather _weather;

        public event Action OnWeatherChanged = () => { };
        public event Action OnLightCycleChanged = () => { };

        [Dependency]
        public PlayerModel PlayerModel
        {
            private get;
            set;
        }

        [Dependency]
        public IRuntimeTimer RuntimeTimer
        {
            private get;
            set;
        }

        [Dependency]
        public ProjectSettingsDB ProjectSettingsDB
        {
            private get;
            set;
        }

        [Dependency]
        public ISaveController SaveController
        {
            private get;
            set;
        }

        public LightCycle LightCycle
        {
            get
            {
                // Reading the cycle while it is unset computes it and starts its timer, which also
                // raises the change event.
                if (_lCycle == LightCycle.None)
                {
                    SetNextLightCycle();
                }
                return _lCycle;
            }
            private set
            {
                _lCycle = value;
                OnLightCycleChanged();
            }
        }

        public Weather Weather
        {
            get
            {
                if (_weather == Weather.None)
                {
                    SwitchWeather();
                }
                return _weather;
            }
            private set
            {
                _weather = value;
                OnWeatherChanged();
            }
        }

        public bool ValidNature(LightCycle lightCycle, Weather weather)
        {
            // True when the current cycle shares a bit with the cycle mask and the current weather
            // shares a bit with the weather mask.
            return (LightCycle & lightCycle) != 0 && (Weather & weather) != 0;
        }

        public void SwitchWeather()
        {
            if (SaveController.GameState.RegularWeatherChangeEnabled == true)
            {
                // The integer roll covers 0 to 98, so a RainPercentage of 30 gives rain on 30 of
                // the 99 values.
                Weather = ((UnityEngine.Random.Range(0, 99) < ProjectSettingsDB.RainPercentage) ? Weather.Rain : Weather.Clear);
            }
            else
            {
                Weather = Weather.Clear;
            }            

            // Each roll schedules the next one, keeping a self-repeating weather timer alive.
            RuntimeTimer.Invoke(SwitchWeather, UnityEngine.Random.Range(ProjectSettingsDB.WeatherIntervalMin, ProjectSettingsDB.WeatherIntervalMax));
        }

        public void ForceSwitchWeather()
        {
            // Toggles weather without touching the timer, so the next scheduled roll can replace
            // it.
            Weather = ((Weather != Weather.Clear) ? Weather.Clear : Weather.Rain);
        }

        public void SwitchWeather(Weather weather)
        {
            Weather = weather;
            // Cancelling first keeps a single pending roll; the forced weather holds for a full
            // new interval.
            RuntimeTimer.Cancel(SwitchWeather);
            RuntimeTimer.Invoke(SwitchWeather, UnityEngine.Random.Range(ProjectSettingsDB.WeatherIntervalMin, ProjectSettingsDB.WeatherIntervalMax));
        }

        private void SetNextLightCycle()
        {
            DateTime now = DateTime.Now;
            DateTime date = now.Date;
            DateTime dateTime;
            // The branches assume Morning < Afternoon < Evening < Night hours; any hour outside
            // the first three ranges counts as Night.
            if (now.Hour >= ProjectSettingsDB.MorningHour && now.Hour < ProjectSettingsDB.AfternoonHour)
            {
                dateTime = date.AddHours(ProjectSettingsDB.AfternoonHour);
                LightCycle = LightCycle.Morning;
            }
            else if (now.Hour >= ProjectSettingsDB.AfternoonHour && now.Hour < ProjectSettingsDB.EveningHour)
            {
                dateTime = date.AddHours(ProjectSettingsDB.EveningHour);
                LightCycle = LightCycle.Afternoon;
            }
            else if (now.Hour >= ProjectSettingsDB.EveningHour && now.Hour < ProjectSettingsDB.NightHour)
            {
                dateTime = date.AddHours(ProjectSettingsDB.NightHour);
                LightCycle = LightCycle.Evening;
            }
            else
            {
                // Night before MorningHour ends at today's morning; night after it ends at
                // tomorrow's. For example, with MorningHour 6, 23:30 gives a delay of 6.5 h (23400
                // s) and 03:00 gives 10800 s.
                DateTime morningDate = now.Hour < ProjectSettingsDB.MorningHour ? date : date.AddDays(1.0);
                dateTime = morningDate.AddHours(ProjectSettingsDB.MorningHour);
                LightCycle = LightCycle.Night;
            }
            int delay = (int)(dateTime - now).TotalSeconds;
            // Cancelling first keeps a single pending boundary timer; the delay is truncated to
            // whole seconds.
            RuntimeTimer.Cancel(SetNextLightCycle);
            RuntimeTimer.Invoke(SetNextLightCycle, delay);
        }

        public void ForceNextLightCycle()
        {
            // Steps one cycle forward and leaves the boundary timer alone. A combined or unset
            // flag value matches no case and changes nothing.
            switch (LightCycle)
            {
                case LightCycle.Morning:
                    LightCycle = LightCycle.Afternoon;
                    break;
                case LightCycle.Afternoon:
                    LightCycle = LightCycle.Evening;
                    break;
                case LightCycle.Evening:
                    LightCycle = LightCycle.Night;
                    break;
                case LightCycle.Night:
                    LightCycle = LightCycle.Morning;
                    break;
            }
        }

        public void SetLichtCycle(LightCycle lightCycle)
        {
            LightCycle = lightCycle;
        }

        public void OnInjected()
        {
            // Starts both self-rescheduling timers once the dependencies they read are injected.
            SetNextLightCycle();
            SwitchWeather();
        }
    }
}
