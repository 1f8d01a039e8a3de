/*
 * Keeps the active quest scenarios, keyed by id, in the dictionary taken from the saved game
 * state, and raises OnChangeState after each add or remove. After injection, every stored scenario
 * is subscribed to completion and initialized, then CheckDB adds or removes "NewYearQuest" based
 * on UTC time and a game-state flag. A completed scenario is dropped without being aborted,
 * whereas RemoveQuestScenario aborts it first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRARITEC.Patrol.Data.State;
using DRARITEC.Patrol.TimeManagement;
using UnityDI;
using UnityEngine;

namespace DRARITEC.Patrol.QuestScenarios
{
	public class QuestScenarioManager : IDependent
	{
		/// <summary>
		/// Replaced in OnInjected; the empty dictionary only serves calls made before injection.
		/// </summary>
		private Dictionary<string, QuestScenario> _questScenarios = new Dictionary<string, QuestScenario>();

		[Dependency]
		public ISaveController SaveController { get; private set; }

		[Dependency]
		public QuestScenarioDB QuestScenarioDb { get; private set; }

		[Dependency]
		public ICurrentTimeProvider CurrentTimeProvider { get; private set; }

		public bool Contains(string id)
		{
			return _questScenarios.ContainsKey(id);
		}

		public void OnInjected()
		{
			_questScenarios = SaveController.GameState.QuestScenarios;

			foreach (var questScenario in _questScenarios.Values)
			{
				questScenario.OnQuestComplete += OnQuestComplete;
				questScenario.Initilize();
			}

			CheckDB();
		}

		public void AddQuestScenario(string id, QuestScenario questScenario)
		{
			// A duplicate id is logged and ignored: the existing scenario stays, and the one
			// passed in is neither subscribed nor initialized.
			if (_questScenarios.ContainsKey(id))
			{
				Debug.LogError("Quest with id \"" + id + "\" already exists");
				return;
			}

			questScenario.QuestScenarioId = id;
			_questScenarios.Add(id, questScenario);
			// Subscribing before Initilize means a completion raised during initialization already
			// reaches OnQuestComplete.
			questScenario.OnQuestComplete += OnQuestComplete;
			questScenario.Initilize();
            OnChangeState();
		}

		public void RemoveQuestScenario(string id)
		{
			if (!_questScenarios.ContainsKey(id))
			{
                Debug.LogError("Can't find quest with id \"" + id + "\"");
                return;
			}

			// Abort runs only on this explicit removal.
			_questScenarios[id].Abort();
			_questScenarios[id].OnQuestComplete -= OnQuestComplete;

			_questScenarios.Remove(id);

            OnChangeState();
		}

        public event Action OnChangeState = () => { };

		/// <summary>
		/// Returns the live key collection, so enumeration must finish before any add or remove, or
		/// the enumerator throws InvalidOperationException.
		/// </summary>
		public IEnumerable<string> GetQuestIds()
		{
			return _questScenarios.Keys;
		}
		   
		private void OnQuestComplete(string id)
		{
			QuestScenario questScenario;
			if (!_questScenarios.TryGetValue(id, out questScenario))
			{
				Debug.LogError("Can't find quest with id \"" + id + "\"");
				return;
			}

			questScenario.OnQuestComplete -= OnQuestComplete;
			_questScenarios.Remove(id);

			OnChangeState();
		}

		public void CheckDB()
		{
			// Both tests compare strictly. The quest is added only while UTC time lies strictly
			// between the two fixed instants and NewYearQuestEnabled is set. It is removed once
			// time is strictly past the end. Before the start, or exactly at either instant,
			// nothing changes. Example: a time between the two, with the flag set and no such
			// quest, resets State to 0 and adds the quest.
			DateTime beginDateTime = DateTime.MinValue;

			//begintime 22.11.2016 0:00
			beginDateTime = new DateTime(2016, 11, 22);
			//endtime 23.11.2016 0:00
			var endDateTime = new DateTime(2016, 11, 23);

			//if begintime < current utc time < endtime
			if (CurrentTimeProvider.CurrentTimeUtc.CompareTo(beginDateTime) > 0 && CurrentTimeProvider.CurrentTimeUtc.CompareTo(endDateTime) < 0 && SaveController.GameState.NewYearQuestEnabled)
			{
				// add Quest New Year if not exist
				if (GetQuestIds().Any(x => x == "NewYearQuest"))
				{
					//already exist
					return;
				}

				// The database instance is reused, so State is reset to make the quest start over.
				QuestScenarioDb.NewYearQuest.State = 0;
				AddQuestScenario("NewYearQuest", QuestScenarioDb.NewYearQuest);
			}

			//if current utc time > endtime
			if (CurrentTimeProvider.CurrentTimeUtc.CompareTo(beginDateTime) > 0)
			{
				if (CurrentTimeProvider.CurrentTimeUtc.CompareTo(endDateTime) > 0)
				{
					// remove Quest New Year if it exists
					if (GetQuestIds().Any(x => x == "NewYearQuest"))
					{
						RemoveQuestScenario("NewYearQuest");
					}
				}
			}
		}

		/// <summary>
		/// Only detaches handlers; the scenarios stay in the dictionary.
		/// </summary>
		public void OnDispose()
		{
			foreach (var questScenario in _questScenarios.Values)
			{
				questScenario.OnQuestComplete -= OnQuestComplete;
			}
		}
	}
}
