// Stand-in for UniRx: Unit, the value of a stream that only signals that something happened.
using System;

namespace UniRx
{
	[Serializable]
	public struct Unit
	{
	}
}
