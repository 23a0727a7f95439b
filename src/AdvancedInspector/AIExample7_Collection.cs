/*
 * Part of a MonoBehaviour that builds a CustomConstructor carrying a fixed message, hands out its
 * items array as the list of item names, and lets CollectionContainer display itself as its text
 * field.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;
using AdvancedInspector;

namespace AdvancedInspector
{
	public partial class AIExample7_Collection : MonoBehaviour
	{
		[MethodImpl( MethodImplOptions.NoInlining )]
		public CustomConstructor InvokeConstructor()
		{
			return new CustomConstructor( "This was added in a constructor" );
		}

		[MethodImpl( MethodImplOptions.NoInlining )]
		private string[] GetItemNames()
		{
			// The field's own array is returned, not a copy, so any change a caller makes to it
			// changes this component's data.
			return items;
		}

		[Serializable]
		public partial class CustomConstructor
		{
		}

		[Serializable]
		public partial class CollectionContainer
		{
			[MethodImpl( MethodImplOptions.NoInlining )]
			public CollectionContainer()
			{
			}

			[MethodImpl( MethodImplOptions.NoInlining )]
			public override string ToString()
			{
				return text;
			}
		}
	}
}
