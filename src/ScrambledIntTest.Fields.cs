public partial class ScrambledIntTest
{
	public string m_serializedData;
	/// <summary>
	/// Holds zero under a fresh random mask from construction.
	/// </summary>
	public ScrambledInt m_test = new ScrambledInt(0);
	public int m_mathResult;
}
