public partial class Example
{
	/// <summary>Draws made by each batch button.</summary>
	public int _rollCount = 100;
	/// <summary>The chest's drop chances of its three items.</summary>
	public float[] _itemChances = { 0.2f, 0.3f, 0.5f };
	private string _labelText = string.Empty;
}
