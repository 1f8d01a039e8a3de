/*
 * Any type with a parameterless Update method; nothing else is required.
 */
namespace Spine
{
	public interface IUpdatable
	{
		void Update();
	}
}
