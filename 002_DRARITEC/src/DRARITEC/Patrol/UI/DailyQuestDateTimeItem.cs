/*
 * Shows one calendar day as a day label and a ".month" label, replacing the date with a star once
 * that day counts as done.
 */
using UnityEngine;

namespace DRARITEC.Patrol.UI
{
    public class DailyQuestDateTimeItem : MonoBehaviour
    {
        [SerializeField] private UILabel _day;
        [SerializeField] private UILabel _month;
        [SerializeField] private GameObject _dateGameObject;
        [SerializeField] private GameObject _star;

        public void SetData(global::System.DateTime time, bool done)
        {
            // The 5th of March shows "5" and ".3".
            _day.text = time.Day.ToString();
            _month.text = "." + time.Month.ToString();
            _dateGameObject.SetActive(!done);
            _star.SetActive(done);
        }
    }
}
