// Stand-in for UniRx: the read-only reactive value named by the game's IAsyncReactiveCommand.
namespace UniRx
{
	public interface IReadOnlyReactiveProperty<T> : IObservable<T>
	{
		T Value { get; }
	}
}
