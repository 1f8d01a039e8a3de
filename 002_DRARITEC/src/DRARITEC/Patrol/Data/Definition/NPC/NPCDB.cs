/*
 * Asset holding NPC definitions, which can be looked up by interactive object id or by character
 * type. A character type is mapped to a fixed NPC id before the search.
 */
using System.Linq;
using DRARITEC.Patrol.InteractiveObject;
using UnityEngine;

namespace DRARITEC.Patrol.Data.Definition.NPC
{
	[CreateAssetMenu(menuName = "DB/NpcDB")]
	public class NpcDB : ScriptableObject
	{
		public NpcDef[] Npces;

		public NpcDef Get(InteractiveObjectID id)
		{
			return Npces.FirstOrDefault(x => x.ID == id);
		}

		public NpcDef Get(Interactivity.Character.CharacterType character)
		{
			// Each listed character maps to its own NPC id, and any other character type falls
			// back to the NPC_Alyonka entry. When no definition has the id, FirstOrDefault returns
			// null.
			switch (character)
			{
				case Interactivity.Character.CharacterType.Alyonka:
					return Npces.FirstOrDefault(x => x.ID == InteractiveObjectID.NPC_Alyonka);
				case Interactivity.Character.CharacterType.Masha:
					return Npces.FirstOrDefault(x => x.ID == InteractiveObjectID.NPC_Masha);
				case Interactivity.Character.CharacterType.Snezha:
					return Npces.FirstOrDefault(x => x.ID == InteractiveObjectID.NPC_Snejka);
				case Interactivity.Character.CharacterType.Varya:
					return Npces.FirstOrDefault(x => x.ID == InteractiveObjectID.NPC_Varya);
			}
			return Npces.FirstOrDefault(x => x.ID == InteractiveObjectID.NPC_Alyonka);
		}
	}
}
