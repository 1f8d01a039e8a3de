/*
 * Serializable settings for one spell: its type, a movie name, a native player object, two time
 * values and a conversation key.
 */
using System;
using DRARITEC.Patrol.InteractiveObject;
using DRARITEC.Patrol.Magic;

namespace DRARITEC.Patrol.Data.Definition.Magic
{
	[Serializable]
	public class MagicDef
	{
		public SpellType SpellType;
		public string SpellMovie;
		public InteractiveObjectID NativePlayer;
		public int TimeRechage;
		public int TimeActions;
		public string Conversation;
	}
}
