// Stand-in for UnityDI: told by the container once all its [Dependency] properties are set.
namespace UnityDI
{
	public interface IDependent
	{
		void OnInjected();
	}
}
