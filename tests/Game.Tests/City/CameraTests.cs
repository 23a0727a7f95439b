using UnityEngine;
using Xunit;

// The city's and the map's camera, moved by a finger dragged on their floor, zoomed by the wheel within its limits.
public class CameraTests
{
    [Fact]
    public void AFingerDraggedOnTheCitysAndTheMapsFloorPansTheirCameraTheOtherWay()
    {
        NewPlayer.InTheCity();
        // The division the first combat reached greets the start: its window holds the camera till closed.
        NewPlayer.Type("tap divisionChangeWindow/closeButton");
        Vector3 before = Camera.main.transform.position;
        // The finger goes from the floor's middle to the rock, west of it: the city follows it, the camera goes east.
        NewPlayer.Type("drag Floor Rock", "wait 2");
        Vector3 after = Camera.main.transform.position;
        Assert.True(after.x > before.x + 1f, before + " -> " + after);
        Assert.Equal(before.y, after.y, 1);

        // Wheeled in past its nearest, the camera springs back to it; wheeled out past its farthest, back to that.
        RTSCamera rts = Camera.main.GetComponent<RTSCamera>();
        float progress = rts.GetNormalizedZoomProgress();
        NewPlayer.Type("wheel 40");
        Assert.True(rts.GetNormalizedZoomProgress() < progress);
        NewPlayer.Type("wait 3");
        Assert.InRange(rts.GetNormalizedZoomProgress(), -0.01f, 0.05f);
        NewPlayer.Type("wheel -80", "wait 3");
        Assert.InRange(rts.GetNormalizedZoomProgress(), 0.95f, 1.01f);

        NewPlayer.Type("tap mapButton", "wait 5");
        before = Camera.main.transform.position;
        NewPlayer.Type("drag \"CampaignMatch_0_0-1 (CAMPAIGN)\" Floor", "wait 2");
        Assert.NotEqual(before, Camera.main.transform.position);
    }
}
