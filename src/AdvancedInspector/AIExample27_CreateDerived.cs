namespace AdvancedInspector
{
	using UnityEngine;

	/**
	 * IMPORTANT
	 * When you select a derived class from the dropdown menu, Advanced Inspector 
	 * will take care of adding the component to this game object. This is not
	 * called in this scenario. This behavior happens always, not just for this example. 
	 */

	// Example
	public partial class AIExample27_CreateDerived : MonoBehaviour
	{
		/// <summary>
		/// myField must already have a slot 0; any component that slot held stays on the game
		/// object.
		/// </summary>
		private void ManuallyAddComponent()
		{
			// Create derived class anb get a reference
			this.myField[0] = this.gameObject.AddComponent<AIExample_DerivedClassA>();

			// Make this script the owner instead of this game object 
			this.myField[0].Owner = this;
		}
	}
}
