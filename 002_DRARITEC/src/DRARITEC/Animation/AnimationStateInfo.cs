namespace DRARITEC.Animation
{
    /// <summary>
    /// Информация о состоянии анимации.
    /// </summary>
    public class AnimationStateInfo
    {
        /// <summary>
        /// Конструктор.
        /// </summary>
        public AnimationStateInfo()
        {
        }

        /// <summary>
        /// Название анимации.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Тип анимации.
        /// </summary>
        public AnimationType AnimationType { get; set; }

        /// <summary>
        /// Количество фреймов анимации.
        /// </summary>
        public int FrameCount { get; set; }

        /// <summary>
        /// Номер кадра по нормализованному времени.
        /// </summary>
        /// <param name="time">Нормализованное время.</param>
        /// <returns>Номер кадра.</returns>
        public int NTimeToFrame(float time)
        {
            // The cast truncates: with 30 frames, time 0.99 gives frame 29, and time 1.0 gives 30,
            // one past the last index.
            return (int)(FrameCount * time);
        }

        /// <summary>
        /// Нормализованное время по номеру кадра.
        /// </summary>
        /// <param name="frame">Номер кадра.</param>
        /// <returns>Нормализованное время.</returns>
        public float FrameToNTime(int frame)
        {
            // Example: frame 15 of 30 gives 0.5. With FrameCount 0 the float division gives
            // infinity or NaN and does not throw.
            return ((float)frame / (float)FrameCount);
        }
    }
}
