/*
 * Attic point-of-interest kinds, numbered from 0 (Idle) to 10 (Chair_skate).
 */
namespace DRARITEC.Patrol.Interactivity.Attic.PoiSystem
{
	public enum PointOfInterestType
	{
		Idle,
		Sofa,
		Computer,
		Guitar,
		Chair,
		Torchere,
		Grammophone,
		Chair_sitting,
		Watching_pictures,
		Watching_tv,
		Chair_skate
	}
}
