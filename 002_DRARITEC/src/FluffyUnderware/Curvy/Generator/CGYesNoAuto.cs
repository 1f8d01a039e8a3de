/*
 * Three-way setting in which Yes is 0, so the default value is Yes.
 */
namespace FluffyUnderware.Curvy.Generator
{
	public enum CGYesNoAuto
	{
		Yes=0,
		No=1,
		Auto=2
	}
}
