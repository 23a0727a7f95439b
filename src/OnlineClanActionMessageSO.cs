/*
 * Turns the clanMessage field into JSON through GFFSerializator with Newtonsoft's
 * TypeNameHandling.None, as the OnlineMessagesSO.GenerateJson override.
 */
using Newtonsoft.Json;
using System.Runtime.CompilerServices;

public class OnlineClanActionMessageSO : OnlineMessagesSO
{
	public OnlineMessageClanAction clanMessage;
    [MethodImpl(MethodImplOptions.NoInlining)]
    public override string GenerateJson()
    {
        var json = GFFSerializator<OnlineMessageClanAction>.Serialize(clanMessage, TypeNameHandling.None);
        return json;
    }
}
