/// <summary>
/// Content panel whose Initialize override does nothing, so mainWindow stays unset.
/// </summary>
public class ClanWindowInfoContent : ClanWindowBaseContent
{
	public ClanWindowInfoContent()
	{
	}

	public override void Initialize(ClanWindow _mainWindow)
	{
	}
}
