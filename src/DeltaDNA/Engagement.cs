/*
 * Engagement whose generic type parameter is fixed to Engagement itself, built from a decision
 * point name.
 */
using System.Runtime.CompilerServices;

namespace DeltaDNA
{
	public class Engagement : Engagement<Engagement>
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public Engagement(string decisionPoint)
			: base(decisionPoint)
		{
		}
	}
}
