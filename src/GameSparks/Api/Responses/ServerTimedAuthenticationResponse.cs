/*
 * Wraps GSData from the server as an authentication response; the constructor only hands the data
 * to AuthenticationResponse and adds nothing.
 */
using System.Timers;
using GameSparks.Core;
using GameSparks.Api.Responses;
using GameSparks.Api.Messages;
using System.Runtime.CompilerServices;

namespace GameSparks.Api.Responses
{
	public class ServerTimedAuthenticationResponse : AuthenticationResponse
	{	
		[MethodImpl(MethodImplOptions.NoInlining)]
		public ServerTimedAuthenticationResponse (GSData gsData) : base(gsData){

		}
	}
}
