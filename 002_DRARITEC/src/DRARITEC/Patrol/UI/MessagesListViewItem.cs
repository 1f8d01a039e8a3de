/*
 * Displays one message row, showing the message text after a localization lookup.
 */
using DRARITEC.Patrol.Data.State;
using UnityEngine;

namespace DRARITEC.Patrol.UI
{
    public class MessagesListViewItem : MonoBehaviour
    {
        [SerializeField] private UILabel _textLabel;

        public void SetData(Message msg)
        {
            this._textLabel.text = Localization.Get(msg.Text);
        }
    }
}
