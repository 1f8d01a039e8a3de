/*
 * Asset listing spell definitions. GetSpell returns the first one of the requested type, or null
 * when none matches.
 */
using System.Linq;
using DRARITEC.Patrol.Magic;
using UnityEngine;

namespace DRARITEC.Patrol.Data.Definition.Magic
{
	[CreateAssetMenu(menuName = "DB/MagicDB")]
	public class MagicDB : ScriptableObject
	{
		public MagicDef[] MagicDefs;

		public MagicDef GetSpell(SpellType spellType)
		{
			return MagicDefs.FirstOrDefault(x => x.SpellType == spellType);
		}
	}
}
