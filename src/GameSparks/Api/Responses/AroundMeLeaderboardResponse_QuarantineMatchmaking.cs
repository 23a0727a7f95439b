/*
 * Exposes an around-me leaderboard reply with its entries typed as
 * _LeaderboardEntry_QuarantineMatchmaking. The properties Data, First and Last each read one
 * object list from the inherited response data by key. Each one wraps every element through the
 * lambda, and a new enumerable is created whenever a property is read.
 */
using GameSparks.Core;
namespace GameSparks.Api.Responses{
	public class AroundMeLeaderboardResponse_QuarantineMatchmaking : GameSparks.Api.Responses.AroundMeLeaderboardResponse
	{
		public AroundMeLeaderboardResponse_QuarantineMatchmaking (GameSparks.Core.GSData data) : base(data)
		{
		}

		public GSEnumerable<GameSparks.Api.Responses._LeaderboardEntry_QuarantineMatchmaking> Data_QuarantineMatchmaking {
			get {
				// The lambda's data parameter is each list element, not the constructor argument.
				return new GSEnumerable<_LeaderboardEntry_QuarantineMatchmaking>(response.GetObjectList("data"), (data) => {
					return new GameSparks.Api.Responses._LeaderboardEntry_QuarantineMatchmaking(data);
				});
			}
		}

		public GSEnumerable<GameSparks.Api.Responses._LeaderboardEntry_QuarantineMatchmaking> First_QuarantineMatchmaking {
			get {
				return new GSEnumerable<_LeaderboardEntry_QuarantineMatchmaking>(response.GetObjectList("first"), (data) => {
					return new GameSparks.Api.Responses._LeaderboardEntry_QuarantineMatchmaking(data);
				});
			}
		}

		public GSEnumerable<GameSparks.Api.Responses._LeaderboardEntry_QuarantineMatchmaking> Last_QuarantineMatchmaking {
			get {
				return new GSEnumerable<_LeaderboardEntry_QuarantineMatchmaking>(response.GetObjectList("last"), (data) => {
					return new GameSparks.Api.Responses._LeaderboardEntry_QuarantineMatchmaking(data);
				});
			}
		}
	}
}
