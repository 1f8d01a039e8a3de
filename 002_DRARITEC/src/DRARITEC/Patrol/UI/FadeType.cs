using DRARITEC.Patrol.SceneManagement;

namespace DRARITEC.Patrol.UI
{
    /// <summary>
    /// Определяет в каких случаях при фейде делать паузу до перехода в другую сцену
    /// </summary>
    public enum FadeType
    {
        /// <summary>
        /// Старт приложения. Пауза в <see cref="FaderView.ApplicationPause"/> и после трансформации логотипов
        /// </summary>
        Application,

        /// <summary>
        /// Переключение между любыми сценами кроме чердака
        /// </summary>
        Scene,

        /// <summary>
        /// Переключение из сцены в сцену через чердак
        /// </summary>
        Attic,
    }
}
