/*
 * Sends one generated custom-event request once a GameSparksUnity object has been initialised,
 * runs up to five frames until its callback has stored the response, and expects a response with
 * no errors.
 */
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using UnityEngine;
using Xunit;

public class GeneratedRequestTests
{
    [Fact]
    public void AGeneratedEventRequestReachesTheServiceAndItsCallbackGetsTheAnswer()
    {
        // GameSparksUnity starts the SDK's platform, which answers on the frame loop.
        Engine.Fresh();
        new GameObject("GameSparksUnity").AddComponent<GameSparksUnity>().Init();

        LogEventResponse answer = null;
        new LogEventRequest_ADD_BRIEF_SHIELD().Set_defenderId("defender-1").Send(r => answer = r);
        EngineLoop.RunFrames(5, () => answer != null);

        Assert.NotNull(answer);
        Assert.False(answer.HasErrors);
    }
}
