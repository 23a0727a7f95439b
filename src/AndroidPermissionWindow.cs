/*
 * Shows a window with a caller-supplied localized title and body. Its button opens the Android
 * app-details settings screen for this app. Open sets the texts and a close callback, and Close
 * runs that callback once.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class AndroidPermissionWindow : GFFWindow
{
	public Text titleLabel;
	public Text msgLabel;
	public RebornButton goToSettingsButton;

	private System.Action closedCallback;

	protected override void Awake ()
	{
		base.Awake();
		// Clicking outside the window does not dismiss it, so closing always goes through Close
		// and its callback.
		this.closeIfBackgroundIsClicked = false;
	}

	public void Open( string _localizedTitle, string _localizedBody, System.Action _whenClosed  )
	{
		// Removing the handler before adding it keeps exactly one subscription, even when Open is
		// called repeatedly.
		goToSettingsButton.OnClickEvent -= OnClickGoToSettings;
		goToSettingsButton.OnClickEvent += OnClickGoToSettings;
		base.Open();

		// Draws this window above its sibling windows.
		transform.SetAsLastSibling();

		titleLabel.text = _localizedTitle;
		titleLabel.ArabicFix();

		msgLabel.text = _localizedBody;
		msgLabel.ArabicFix();

		closedCallback = _whenClosed;
	}

	public override void Close( bool _withAnimation = true )
	{
		base.Close(_withAnimation);

		if ( closedCallback != null )
			closedCallback();

		// Clearing the callback means a second Close without a new Open invokes nothing.
		closedCallback = null;
	}

	/*
		Opens android settings for this particular app.
	*/
	void OnClickGoToSettings( GameObject _source )
	{
		using( AndroidJavaClass oClassPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		using( AndroidJavaObject oActivity = oClassPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
		{
			// The package name builds a "package" URI, so the settings screen shows this app's own
			// page.
			string packageName = oActivity.Call<string>("getPackageName");
			using( AndroidJavaClass oClassUri = new AndroidJavaClass("android.net.Uri"))
			using( AndroidJavaObject oUri = oClassUri.CallStatic<AndroidJavaObject>("fromParts", "package", packageName, null ) )
			using( AndroidJavaObject oIntent = new AndroidJavaObject("android.content.Intent", "android.settings.APPLICATION_DETAILS_SETTINGS", oUri ) )
			{
				oIntent.Call<AndroidJavaObject>("addCategory", "android.intent.category.DEFAULT");
				oIntent.Call<AndroidJavaObject>("setFlags", 0x10000000);
				oActivity.Call("startActivity", oIntent );
			}
		}
	}
}
