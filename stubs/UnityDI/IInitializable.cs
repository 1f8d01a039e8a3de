// Stand-in for UnityDI: started by the container after injection (and after OnInjected).
namespace UnityDI
{
	public interface IInitializable
	{
		void Initialize();
	}
}
