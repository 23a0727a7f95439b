using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using Xunit;

public class GeneratedRequestTests
{
    [Fact]
    public void AGeneratedEventRequestReachesTheServiceAndItsCallbackGetsTheAnswer()
    {
        LogEventResponse answer = null;
        new LogEventRequest_ADD_BRIEF_SHIELD().Set_defenderId("defender-1").Send(r => answer = r);

        Assert.NotNull(answer);
        Assert.False(answer.HasErrors);
    }
}
