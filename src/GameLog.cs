/// <summary>
/// A crash log sent with GameSparksManager.SendLog (the CRASHREPORT event).
/// </summary>
public class GameLog
{
	public string logsText;
}
