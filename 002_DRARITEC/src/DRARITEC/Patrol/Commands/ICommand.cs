using System;

namespace DRARITEC.Patrol.Commands
{
    /// <summary>
    /// Интерфейс комманды. 
    /// </summary>
    public interface ICommand
    {

        /// <summary>
        /// Срабатывает после выполнения комманды.
        /// </summary>
        event Action Done;

        /// <summary>
        /// Выполнить комманду.
        /// </summary>
        void Execute();

        /// <summary>
        /// Отменить комманду.
        /// </summary>
        void Undo();
    }
}
