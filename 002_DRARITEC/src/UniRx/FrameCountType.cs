namespace UniRx
{
    /// <summary>
    /// Update is 0, so it is the default timing.
    /// </summary>
    public enum FrameCountType
    {
        /// <summary> Run on Update. </summary>
        Update,

        /// <summary> Run on FixedUpdate. </summary>
        FixedUpdate,

        /// <summary>Run on WaitForEndOfFrame(in MainThread)</summary>
        EndOfFrame,

    }
}
