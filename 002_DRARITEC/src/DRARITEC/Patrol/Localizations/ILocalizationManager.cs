namespace DRARITEC.Patrol.Localizations
{
    // Менеджер локализации
    public interface ILocalizationManager
    {
        // Получить локализованную строку по ключу в скриптах локализации
        string GetLocalizedString(string key);
    }
}
