/*
 * Apply takes a skeleton, a time span from lastTime to time, an event list and an alpha value.
 */
namespace Spine
{
	public interface Timeline
	{
		void Apply(Skeleton skeleton, float lastTime, float time, ExposedList<Event> events, float alpha);
	}
}
