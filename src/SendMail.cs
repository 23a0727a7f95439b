using System.Runtime.CompilerServices;
using UnityEngine;

public static class SendMail
{
	[MethodImpl(MethodImplOptions.NoInlining)]
	public static void SendEmail()
	{
		string text = "support@mail.example";
		string text2 = MyEscapeURL(string.Empty);
		string text3 = MyEscapeURL(string.Empty);
		Application.OpenURL("mailto:" + text + "?subject=" + text2 + "&body=" + text3);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private static string MyEscapeURL(string url)
	{
		return WWW.EscapeURL(url).Replace("+", "%20");
	}
}
