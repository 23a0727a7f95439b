/// <summary>
/// Raised by FacebookLogin when the player has signed in with Facebook.
/// </summary>
public delegate void FacebookLoginDelegate();
