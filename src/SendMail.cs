/*
 * Opens the device's mail client on a mailto link to the support address, with an empty subject
 * and body.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

public static class SendMail
{
	[MethodImpl(MethodImplOptions.NoInlining)]
	public static void SendEmail()
	{
		string address = "support@mail.example";
		string subject = MyEscapeURL(string.Empty);
		string body = MyEscapeURL(string.Empty);
		Application.OpenURL("mailto:" + address + "?subject=" + subject + "&body=" + body);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private static string MyEscapeURL(string url)
	{
		// EscapeURL encodes spaces as "+", but a mailto link needs "%20".
		return WWW.EscapeURL(url).Replace("+", "%20");
	}
}
