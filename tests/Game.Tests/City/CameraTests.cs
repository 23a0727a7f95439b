using UnityEngine;
using Xunit;

// The city's and the map's camera, moved by a finger dragged on their floor.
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

        NewPlayer.Type("tap mapButton", "wait 5");
        before = Camera.main.transform.position;
        NewPlayer.Type("drag \"CampaignMatch_0_0-1 (CAMPAIGN)\" Floor", "wait 2");
        Assert.NotEqual(before, Camera.main.transform.position);
    }
}
