using Model.ServerModel;

namespace Model.ServerModel
{
    /// <summary>
    /// Values are explicit and consecutive from 0 to 17, and each number identifies a packet kind.
    /// Renumbering a member breaks matching with any peer that still uses the old number. None is
    /// 0, so an unset type reads as an empty packet.
    /// </summary>
    public enum PackageType
    {
        /// <summary>
        /// Поступил пустой пакет
        /// </summary>
        None,
        /// <summary>
        /// Пакет регистрации пользователя
        /// </summary>
        UserRegestration = 1,
        /// <summary>
        /// Пакет содержит в себе данные сессии
        /// </summary>
        SaveSessionData = 2,
        /// <summary>
        /// Положительный ответ сервера.
        /// </summary>
        Succed = 3,
        /// <summary>
        /// Дополнительный ответ сервера, зависит от пакета
        /// </summary>
        Response = 4,
        /// <summary>
        /// Пакет значений премиум-валюты
        /// </summary>
        CurrencyDataSave = 5,
        /// <summary>
        /// Пакет запроса данных премиум-валюты
        /// </summary>
        CurrencyDataRequest = 6,
        /// <summary>
        /// Пакет ответа сервера при запросе данных пользователя
        /// </summary>
        UserDataResponse = 7,
        /// <summary>
        /// Пакет запроса сервером остановки сервера
        /// </summary>
        Close = 8,
        /// <summary>
        /// Пакет запроса или ответа на время клиента
        /// </summary>
        GetTime = 9,
        /// <summary>
        /// Пакет запроса или ответа на токен для авторизации пользователя через соцсети
        /// </summary>
        GetAuthToken = 10,
        /// <summary>
        /// Пакет запроса или ответа на токен для авторизации пользователя через соцсети
        /// </summary>
        SendToken = 11,
        /// <summary>
        /// Пакет с информацией о текущем состоянии квестов
        /// </summary>
        ScenarioSave = 12,
        /// <summary>
        /// Пакет с информацией о текущем состоянии инвентаря пользователя
        /// </summary>
        SaveInventoryData = 13,
        /// <summary>
        /// Пакет с информацией о текущем состоянии интерфейсов
        /// </summary>
        SaveGuiState = 14,
        SaveQuestScenarioState = 15,
        SaveGameState = 16,
        /// <summary>
        /// This is the highest value, 17, so the next new type takes 18.
        /// </summary>
        UserAuthentication = 17,
    }
}
