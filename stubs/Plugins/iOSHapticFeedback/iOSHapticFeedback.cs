// Stand-in for iOS Haptic Feedback (a device vibration asset): there are no haptics.
using UnityEngine;

public class iOSHapticFeedback : MonoBehaviour
{
}
