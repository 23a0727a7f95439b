/// <summary>
/// A UI graphic whose mesh is always cleared, so it draws nothing.
/// </summary>
public class EmptyGraphic : UnityEngine.UI.Graphic
{
	[System.Obsolete]
	protected override void OnPopulateMesh(UnityEngine.Mesh m)
	{
		m.Clear(false);
	}
}
