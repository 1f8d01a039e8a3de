/*
 * UIButton whose Awake replaces onClick with a single delegate that raises OnButtonClick, a C#
 * event other code can subscribe to.
 */
using System;
using System.Collections.Generic;

namespace DRARITEC.Patrol.UI
{
    public class ActionUIButton :UIButton
    {
        public event Action OnButtonClick = ()=>{};

        private void Awake()
        {
            onClick = new List<EventDelegate>
                {
                    new EventDelegate(() => OnButtonClick())
                };
        }
    }
}
