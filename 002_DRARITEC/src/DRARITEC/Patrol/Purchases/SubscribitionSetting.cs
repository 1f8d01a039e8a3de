/*
 * Subscription entry that adds a day count and a description to the base setting.
 */
using System;

namespace DRARITEC.Patrol.Purchases
{
    [Serializable]
    public class SubscribitionSetting : BaseSetting
    {
        public int Days;
        public string Description;
    }
}
