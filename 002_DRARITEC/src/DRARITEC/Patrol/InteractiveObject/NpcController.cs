/*
 * Shows an NPC's mumble phrases, one per interaction, through the dialogue mediator. A per-NPC
 * position is kept in a dictionary that lasts as long as this controller.
 */
namespace DRARITEC.Patrol.InteractiveObject
{
	using UnityEngine;
	using global::System;
	using global::System.Collections.Generic;
	using global::System.Linq;
	using DRARITEC.Patrol.Dialogues;
	using DRARITEC.Patrol.UI;
	using Patrol.Data.Definition.NPC;

	public class NpcController : IInteractiveObjectController
	{
		private NpcDB _npcDB;

		private DialogueMediator _dialogueMediator;

		private Dictionary<InteractiveObjectID, int> _mumbleCounter;

		public NpcController(NpcDB npcDB, DialogueMediator dialogueMediator)
		{
			this._npcDB = npcDB;
			this._dialogueMediator = dialogueMediator;
			this._mumbleCounter = new Dictionary<InteractiveObjectID, int>();
		}

		public void PlayDefaultBehaviour(InteractiveObjectID id)
		{
			NpcDef npcDef = this._npcDB.Get(id);
			if (npcDef == null)
			{
				Debug.LogError("Can't find npc in NpcDB by ID=" + id);
				return;
			}

			if (!this._mumbleCounter.ContainsKey(id))
			{
				this._mumbleCounter.Add(id, 0);
			}

			string mumblePhrase = string.Empty;

			// The phrase at the counter is shown, and the counter advances only while a later
			// phrase exists, so three phrases play as 0, 1, 2, 2, 2. An empty array shows nothing,
			// and a counter past the end falls back to the first phrase.
			if (npcDef.MumblePhrases.Length > this._mumbleCounter[id])
			{
				mumblePhrase = npcDef.MumblePhrases[this._mumbleCounter[id]];

				if (npcDef.MumblePhrases.Length > this._mumbleCounter[id] + 1)
					this._mumbleCounter[id]++;
				
			} 
			else if(npcDef.MumblePhrases.Length > 0)
			{
				mumblePhrase = npcDef.MumblePhrases[0];
			}

			if (!string.IsNullOrEmpty(mumblePhrase))
			{
				this._dialogueMediator.ShowMessage(id, mumblePhrase, false, false);
			}
		}
	}
}
