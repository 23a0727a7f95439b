/// <summary>The cameras an in-game screenshot is composed from.</summary>
public enum CameraForScreenshotEnum
{
    ARCameraWorldContent,
    ARCameraGameContent,
    UICamera,
    ObjectRendererCamera,
    UIFrontCamera
}
