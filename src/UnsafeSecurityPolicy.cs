/*
 * Sets ServicePointManager's certificate check to a callback that accepts a server certificate
 * only when there are no SSL policy errors.
 */
using System.Net;
using System.Net.Security;
using System.Runtime.CompilerServices;
using System.Security.Cryptography.X509Certificates;

public static class UnsafeSecurityPolicy
{
	private static RemoteCertificateValidationCallback validationCallback;

	[MethodImpl(MethodImplOptions.NoInlining)]
	public static bool Validator(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors policyErrors)
	{
		return policyErrors == SslPolicyErrors.None;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public static void Instate()
	{
		if (validationCallback == null)
		{
			// The delegate is created once and cached, so repeated Instate calls assign the same
			// instance again.
			validationCallback = Validator;
		}
		ServicePointManager.ServerCertificateValidationCallback = validationCallback;
	}
}
