using System;

namespace DRARITEC.Patrol.TimeManagement
{
    /// <summary>
    /// LastUpdate is settable, so the caller can record when UpdateQuests last ran.
    /// </summary>
    public interface ITimerManagable
    {
        void UpdateQuests();
        DateTime LastUpdate { get; set; }

        // Проверка возможности обновления по времени
        bool CanBeUpdated();
    }
}
