/*
 * Holds the backing fields of the AdvancedInspector example classes, one partial class per
 * example. Most are serialized private fields or public fields with default values. Two nested
 * CustomConstructor classes take their text through a constructor, and AIExample7_Collection also
 * nests a CollectionContainer with a text field.
 */
namespace AdvancedInspector
{
	using UnityEngine;

	// The fields behind the examples' inspected properties and methods.

	public partial class AIExample2_Inspect
	{
		/// <summary>
		/// [SerializeField] makes Unity serialize this private field, so its value is saved with
		/// the object while staying private to code.
		/// </summary>
		[SerializeField]
		private float myField;
	}

	public partial class AIExample3_InspectDynamic
	{
		[SerializeField]
		private bool displayItem = true;
	}

	public partial class AIExample6_DescriptorDynamic
	{
		public string myName = "Item";
	}

	public partial class AIExample7_Collection
	{
		/// <summary>
		/// Starts as an empty array, not null, so its Length can be read before anything is
		/// assigned.
		/// </summary>
		public string[] items = new string[0];

		public partial class CustomConstructor
		{
			public string text;

			/// <summary>
			/// Declaring this constructor removes the implicit parameterless one; it stores _text
			/// in text.
			/// </summary>
			public CustomConstructor(string _text)
			{
				text = _text;
			}
		}

		public partial class CollectionContainer
		{
			public string text;
		}
	}

	public partial class AIExample20_RangeValue
	{
		[SerializeField]
		private float myField;
	}

	public partial class AIExample23_Space
	{
		[SerializeField]
		private float myField;
	}

	public partial class AIExample24_Tabs
	{
		[SerializeField]
		private float myFirstField;

		[SerializeField]
		private float mySecondField;
	}

	public partial class AIExample25_Style
	{
		[Inspect]
		public int myField;
	}

	public partial class AIExample26_Toolbar
	{
		[Inspect]
		public int myField;
	}

	public partial class AIExample27_CreateDerived
	{
		/// <summary>
		/// Starts with one slot, which holds the element type's default value until something is
		/// assigned.
		/// </summary>
		public AIExample_BaseClass[] myField = new AIExample_BaseClass[1];
	}

	public partial class AIExample28_Preview
	{
		/// <summary>
		/// Object resolves to UnityEngine.Object, because the namespace imports UnityEngine and not
		/// System; the array starts empty.
		/// </summary>
		public Object[] myPreviewList = new Object[0];
	}

	public partial class AIExample29_RuntimeResolve
	{
		[SerializeField]
		private int index;
		[SerializeField]
		private bool myBoolean;
		[SerializeField]
		private float myFloat;
		[SerializeField]
		private string myString;
	}

	public partial class AIExample30_RuntimeResolvedDynamic
	{
		[SerializeField]
		private Object myField;
	}

	public partial class AIExample33_Title
	{
		[SerializeField]
		private int value;
	}

	public partial class AIExample34_TitleDynamic
	{
		public FontStyle style;
	}

	public partial class AIExample35_ToString
	{
		public partial class Nested
		{
			public string name;
		}
	}

	public partial class AIExample38_Constructor
	{
		public partial class CustomConstructor
		{
			public string text;

			/// <summary>
			/// Works like the CustomConstructor nested in AIExample7_Collection: there is no
			/// parameterless constructor, and text is set from _text.
			/// </summary>
			public CustomConstructor(string _text)
			{
				text = _text;
			}
		}
	}

	public partial class AIExample39_DynamicStatic
	{
		public bool displayItem = true;
	}

	public partial class AIExample43_AudioVU
	{
		public float gain = 1f;
	}

	public partial class AIExample44_IInspect
	{
		public Material material;
	}

	public partial class AIExample45_Menu
	{
		public int value;
	}
}
