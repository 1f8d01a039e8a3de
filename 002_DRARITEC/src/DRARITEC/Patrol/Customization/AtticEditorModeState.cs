/*
 * Attic editor mode switch, with Disable as 0 and Enable as 1.
 */
namespace DRARITEC.Patrol.Customization
{
    public enum AtticEditorModeState
	{
		Disable,
		Enable,
	}
}
