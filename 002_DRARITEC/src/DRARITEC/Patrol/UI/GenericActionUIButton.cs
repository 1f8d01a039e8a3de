/*
 * A UIButton that raises OnButtonClick with its Value. Awake replaces the onClick list with a
 * single delegate, so any delegates assigned to onClick before Awake are dropped.
 */
namespace DRARITEC.Patrol.UI
{
    using global::System;
    using global::System.Collections.Generic;

    public class GenericActionUIButton<T> : UIButton where T : struct, IConvertible
    {
        #region Fields

        public event Action<T> OnButtonClick = x => { };

        public T Value;

        #endregion

        #region Methods

        private void Awake()
        {
            var list = new List<EventDelegate>();
            list.Add(new EventDelegate(() => this.OnButtonClick(this.Value)));
            this.onClick = list;
        }

        #endregion
    }
}
