namespace DRARITEC.Generic.Routines
{
    /// <summary>
    /// Token that's used to stop a routine and set its exit value
    /// </summary>
    public class Break
    {
        /// <summary>
        /// Routine.MoveNext reads this: yielding a Break ends the routine on that step and copies
        /// Value into its ExitValue. A plain new Break() exits with null.
        /// </summary>
        private object _value;

        public Break()
        {
        }

        /// <summary>
        /// Value that will be at the time the routine ended
        /// </summary>
        public object Value
        {
            get { return _value; }
        }

        /// <summary>
        /// Creates the token and sets its exit value
        /// </summary>
        /// <param name="value">Exit value</param>
        /// <returns>Returns the new break token</returns>
        static public Break With(object value)
        {
            Break result = new Break();
            result._value = value;
            return result;
        }
    }
}
