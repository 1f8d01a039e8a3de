/*
 * The four character types, numbered 0 to 3 in declaration order.
 */
namespace DRARITEC.Patrol.Interactivity.Character
{
	public enum CharacterType
	{
		Alyonka,
		Masha,
		Snezha,
		Varya
	}
}
