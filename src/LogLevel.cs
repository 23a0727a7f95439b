/// <summary>
/// Level of a device log sent with the DEVICE_LOG event (sent by name).
/// </summary>
public enum LogLevel
{
    FATAL
}
