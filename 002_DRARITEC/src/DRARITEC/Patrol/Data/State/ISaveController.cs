using System;
using System.Security.Cryptography;

namespace DRARITEC.Patrol.Data.State
{
	/// <summary>
	/// Интерфейс сохранения/загрузки
	/// </summary>
	public interface ISaveController
	{
		/// <summary>
		/// A plain Action, so handlers get no arguments and cannot cancel the save. GameState is
		/// get-only here.
		/// </summary>
		event Action OnSavePreparing;

		/// <summary>
        /// Загрузка данных
        /// </summary>
        /// <param name="state">Состояния игры полученное с сервра, или нет</param>
        void LoadStateFromServer(GameState state);
		bool IsLoaded { get; }

		/// <summary>
		/// Состояния игры 
		/// </summary>
		/// <returns></returns>
        GameState GameState { get; }

		/// <summary>
		/// Сохранить игру
		/// </summary>
		void SaveGame();
	}
}
