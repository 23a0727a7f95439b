/*
 * GameEvent whose generic type parameter is fixed to GameEvent itself, built from a name.
 */
using System.Runtime.CompilerServices;

namespace DeltaDNA
{
	public class GameEvent : GameEvent<GameEvent>
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public GameEvent(string name)
			: base(name)
		{
		}
	}
}
