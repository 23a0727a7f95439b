/*
 * Builds typed request objects that log named server-side events, each through either a plain
 * event log request or a challenge-scoped one. Each class passes its request type name to the
 * GSTypedRequest base, then writes a fixed "eventKey" into the inherited request data in its
 * constructor. Its Set_ methods append one named attribute each and return the same instance, so a
 * caller can construct, chain setters and then send. When a reply arrives, BuildResponse wraps the
 * returned object in the matching response type. Most event keys appear in pairs here, one plain
 * and one challenge variant.
 */
using GameSparks.Core;


namespace GameSparks.Api.Requests{
					/// <summary>
					/// Plain request for the clan wars matchmaking task event; it takes no
					/// attributes beyond the event key. The generic arguments name this class
					/// itself and LogEventResponse, tying this request to the response type that
					/// BuildResponse creates.
					/// </summary>
					public class LogEventRequest_CLAN_WARS_MATCHMAKING_TASK : GSTypedRequest<LogEventRequest_CLAN_WARS_MATCHMAKING_TASK, GameSparks.Api.Responses.LogEventResponse>
					{
						/// <summary>
						/// The string passed to base selects the request type. It is the same for
						/// every plain event class here; only the eventKey written below tells the
						/// events apart.
						/// </summary>
						public LogEventRequest_CLAN_WARS_MATCHMAKING_TASK() : 
								base("LogEventRequest")
						{
							// The event key is written in the constructor, so every instance
							// carries it before any setter runs, and callers never have to supply
							// it.
							request.AddString("eventKey", "CLAN_WARS_MATCHMAKING_TASK");
						}

						/// <summary>
						/// Turns the raw reply into the typed response. The "as" cast yields null
						/// when the reply is not GSData, so the response is then built from null
						/// rather than the cast throwing.
						/// </summary>
						protected override GSTypedResponse BuildResponse(GSObject response)
						{
							return new GameSparks.Api.Responses.LogEventResponse(response as GSData);
						}
						
					}
					
					/// <summary>
					/// Challenge-scoped twin of the matchmaking task request. It differs from the
					/// plain class in the base request name, the response type and the extra
					/// challenge instance setter.
					/// </summary>
					public class LogChallengeEventRequest_CLAN_WARS_MATCHMAKING_TASK : GSTypedRequest<LogChallengeEventRequest_CLAN_WARS_MATCHMAKING_TASK, GameSparks.Api.Responses.LogChallengeEventResponse>
					{
						public LogChallengeEventRequest_CLAN_WARS_MATCHMAKING_TASK() : 
								base("LogChallengeEventRequest")
						{
							request.AddString("eventKey", "CLAN_WARS_MATCHMAKING_TASK");
						}

						protected override GSTypedResponse BuildResponse(GSObject response)
						{
							return new GameSparks.Api.Responses.LogChallengeEventResponse(response as GSData);
						}

						/// <summary>
						/// Adds the id of the challenge instance the event is logged against. It
						/// returns this, so it can sit anywhere in a setter chain. Only the
						/// challenge variants here have this method.
						/// </summary>
						public LogChallengeEventRequest_CLAN_WARS_MATCHMAKING_TASK SetChallengeInstanceId(string challengeInstanceId)
						{
							request.AddString("challengeInstanceId", challengeInstanceId);
							return this;
						}
						
					}
				





				
					/// <summary>
					/// Plain request that reports the result of a clan wars attack. Up to six
					/// attributes can be attached through its chained setters: arenaIndex, points,
					/// teamId and reward1 to reward3.
					/// </summary>
					public class LogEventRequest_CLAN_WARS_POST_ATTACK_RESULT : GSTypedRequest<LogEventRequest_CLAN_WARS_POST_ATTACK_RESULT, GameSparks.Api.Responses.LogEventResponse>
					{
						public LogEventRequest_CLAN_WARS_POST_ATTACK_RESULT() : 
								base("LogEventRequest")
						{
							request.AddString("eventKey", "CLAN_WARS_POST_ATTACK_RESULT");
						}

						protected override GSTypedResponse BuildResponse(GSObject response)
						{
							return new GameSparks.Api.Responses.LogEventResponse(response as GSData);
						}
						
							/// <summary>
							/// Writes arenaIndex as a number. Because the parameter is a long, an
							/// int argument such as 2 widens to 2L before it is stored.
							/// </summary>
							public LogEventRequest_CLAN_WARS_POST_ATTACK_RESULT Set_arenaIndex(long value)
							{
								request.AddNumber("arenaIndex", value);
								return this;
							}
			
							/// <summary>
							/// Each setter writes only its own key, so points can be set before or
							/// after the others; for example, Set_points(250).Set_teamId("t1")
							/// gives the same keys as the reverse order.
							/// </summary>
							public LogEventRequest_CLAN_WARS_POST_ATTACK_RESULT Set_points(long value)
							{
								request.AddNumber("points", value);
								return this;
							}
			
							/// <summary>
							/// teamId is the only string attribute of this event; all the others
							/// are passed to AddNumber.
							/// </summary>
							public LogEventRequest_CLAN_WARS_POST_ATTACK_RESULT Set_teamId(string value)
							{
								request.AddString("teamId", value);
								return this;
							}
			
							/// <summary>
							/// The three reward setters share one pattern and differ only in the
							/// key name, reward1, reward2 or reward3. Any of them may be left
							/// unset, in which case that key is simply absent from the request.
							/// </summary>
							public LogEventRequest_CLAN_WARS_POST_ATTACK_RESULT Set_reward1(long value)
							{
								request.AddNumber("reward1", value);
								return this;
							}
			
							public LogEventRequest_CLAN_WARS_POST_ATTACK_RESULT Set_reward2(long value)
							{
								request.AddNumber("reward2", value);
								return this;
							}
			
							public LogEventRequest_CLAN_WARS_POST_ATTACK_RESULT Set_reward3(long value)
							{
								request.AddNumber("reward3", value);
								return this;
							}
			
					}
					
					/// <summary>
					/// Challenge-scoped version of the attack result event, with the same attribute
					/// keys as the plain class plus the challenge instance id.
					/// </summary>
					public class LogChallengeEventRequest_CLAN_WARS_POST_ATTACK_RESULT : GSTypedRequest<LogChallengeEventRequest_CLAN_WARS_POST_ATTACK_RESULT, GameSparks.Api.Responses.LogChallengeEventResponse>
					{
						public LogChallengeEventRequest_CLAN_WARS_POST_ATTACK_RESULT() : 
								base("LogChallengeEventRequest")
						{
							request.AddString("eventKey", "CLAN_WARS_POST_ATTACK_RESULT");
						}

						protected override GSTypedResponse BuildResponse(GSObject response)
						{
							return new GameSparks.Api.Responses.LogChallengeEventResponse(response as GSData);
						}

						/// <summary>
						/// The challenge id is written under its own key alongside the event
						/// attributes. It does not depend on the order in which the setters are
						/// called.
						/// </summary>
						public LogChallengeEventRequest_CLAN_WARS_POST_ATTACK_RESULT SetChallengeInstanceId(string challengeInstanceId)
						{
							request.AddString("challengeInstanceId", challengeInstanceId);
							return this;
						}
						
							/// <summary>
							/// Matches the plain class's arenaIndex setter. Keeping both variants'
							/// key names identical matters, because the same event key is used by
							/// both.
							/// </summary>
							public LogChallengeEventRequest_CLAN_WARS_POST_ATTACK_RESULT Set_arenaIndex(long value)
							{
								request.AddNumber("arenaIndex", value);
								return this;
							}
			
							public LogChallengeEventRequest_CLAN_WARS_POST_ATTACK_RESULT Set_points(long value)
							{
								request.AddNumber("points", value);
								return this;
							}
			
							public LogChallengeEventRequest_CLAN_WARS_POST_ATTACK_RESULT Set_teamId(string value)
							{
								request.AddString("teamId", value);
								return this;
							}
			
							public LogChallengeEventRequest_CLAN_WARS_POST_ATTACK_RESULT Set_reward1(long value)
							{
								request.AddNumber("reward1", value);
								return this;
							}
			
							public LogChallengeEventRequest_CLAN_WARS_POST_ATTACK_RESULT Set_reward2(long value)
							{
								request.AddNumber("reward2", value);
								return this;
							}
			
							public LogChallengeEventRequest_CLAN_WARS_POST_ATTACK_RESULT Set_reward3(long value)
							{
								request.AddNumber("reward3", value);
								return this;
							}
			
					}
				





				
					/// <summary>
					/// Plain request for setting up clan wars arenas. It mixes string, number and
					/// object attributes. It is the only event here whose setter takes a nested
					/// GSData value.
					/// </summary>
					public class LogEventRequest_CLAN_WARS_SETUP_ARENAS : GSTypedRequest<LogEventRequest_CLAN_WARS_SETUP_ARENAS, GameSparks.Api.Responses.LogEventResponse>
					{
						public LogEventRequest_CLAN_WARS_SETUP_ARENAS() : 
								base("LogEventRequest")
						{
							request.AddString("eventKey", "CLAN_WARS_SETUP_ARENAS");
						}

						protected override GSTypedResponse BuildResponse(GSObject response)
						{
							return new GameSparks.Api.Responses.LogEventResponse(response as GSData);
						}
						
							/// <summary>
							/// Stores the team id as a string under "teamId", the same key the
							/// other clan wars events use.
							/// </summary>
							public LogEventRequest_CLAN_WARS_SETUP_ARENAS Set_teamId(string value)
							{
								request.AddString("teamId", value);
								return this;
							}
			
							/// <summary>
							/// compatVersion, tier, deadZone and maxScorePerArena each go through
							/// AddNumber as long values. Their ranges are not checked here.
							/// </summary>
							public LogEventRequest_CLAN_WARS_SETUP_ARENAS Set_compatVersion(long value)
							{
								request.AddNumber("compatVersion", value);
								return this;
							}
			
							public LogEventRequest_CLAN_WARS_SETUP_ARENAS Set_tier(long value)
							{
								request.AddNumber("tier", value);
								return this;
							}
			
							public LogEventRequest_CLAN_WARS_SETUP_ARENAS Set_deadZone(long value)
							{
								request.AddNumber("deadZone", value);
								return this;
							}
			
							public LogEventRequest_CLAN_WARS_SETUP_ARENAS Set_maxScorePerArena(long value)
							{
								request.AddNumber("maxScorePerArena", value);
								return this;
							}
			
							/// <summary>
							/// Attaches a whole GSData object under "arenas" via AddObject, so a
							/// structured value is sent instead of a scalar. A null argument is
							/// passed straight through to AddObject.
							/// </summary>
							public LogEventRequest_CLAN_WARS_SETUP_ARENAS Set_arenas(GSData value)
							{
								request.AddObject("arenas", value);
								return this;
							}
			
					}
					
					/// <summary>
					/// Challenge-scoped twin of the arena setup request, sending the same keys and
					/// adding the challenge instance setter.
					/// </summary>
					public class LogChallengeEventRequest_CLAN_WARS_SETUP_ARENAS : GSTypedRequest<LogChallengeEventRequest_CLAN_WARS_SETUP_ARENAS, GameSparks.Api.Responses.LogChallengeEventResponse>
					{
						public LogChallengeEventRequest_CLAN_WARS_SETUP_ARENAS() : 
								base("LogChallengeEventRequest")
						{
							request.AddString("eventKey", "CLAN_WARS_SETUP_ARENAS");
						}

						protected override GSTypedResponse BuildResponse(GSObject response)
						{
							return new GameSparks.Api.Responses.LogChallengeEventResponse(response as GSData);
						}

						public LogChallengeEventRequest_CLAN_WARS_SETUP_ARENAS SetChallengeInstanceId(string challengeInstanceId)
						{
							request.AddString("challengeInstanceId", challengeInstanceId);
							return this;
						}
						
							public LogChallengeEventRequest_CLAN_WARS_SETUP_ARENAS Set_teamId(string value)
							{
								request.AddString("teamId", value);
								return this;
							}
			
							public LogChallengeEventRequest_CLAN_WARS_SETUP_ARENAS Set_compatVersion(long value)
							{
								request.AddNumber("compatVersion", value);
								return this;
							}
			
							public LogChallengeEventRequest_CLAN_WARS_SETUP_ARENAS Set_tier(long value)
							{
								request.AddNumber("tier", value);
								return this;
							}
			
							public LogChallengeEventRequest_CLAN_WARS_SETUP_ARENAS Set_deadZone(long value)
							{
								request.AddNumber("deadZone", value);
								return this;
							}
			
							public LogChallengeEventRequest_CLAN_WARS_SETUP_ARENAS Set_maxScorePerArena(long value)
							{
								request.AddNumber("maxScorePerArena", value);
								return this;
							}
			
							/// <summary>
							/// Same object attribute as the plain class; the GSData is handed to
							/// AddObject as is, with no copying or checks in this method.
							/// </summary>
							public LogChallengeEventRequest_CLAN_WARS_SETUP_ARENAS Set_arenas(GSData value)
							{
								request.AddObject("arenas", value);
								return this;
							}
			
					}
				





				
					/// <summary>
					/// Plain request for the preview-skip event, carrying only a team id. For
					/// example, new LogEventRequest_CLAN_WARS_SKIP_PREVIEW().Set_teamId("t1") holds
					/// eventKey "CLAN_WARS_SKIP_PREVIEW" and teamId "t1".
					/// </summary>
					public class LogEventRequest_CLAN_WARS_SKIP_PREVIEW : GSTypedRequest<LogEventRequest_CLAN_WARS_SKIP_PREVIEW, GameSparks.Api.Responses.LogEventResponse>
					{
						public LogEventRequest_CLAN_WARS_SKIP_PREVIEW() : 
								base("LogEventRequest")
						{
							request.AddString("eventKey", "CLAN_WARS_SKIP_PREVIEW");
						}

						protected override GSTypedResponse BuildResponse(GSObject response)
						{
							return new GameSparks.Api.Responses.LogEventResponse(response as GSData);
						}
						
							/// <summary>
							/// Returns this, so the request can be sent directly from the end of
							/// the chain.
							/// </summary>
							public LogEventRequest_CLAN_WARS_SKIP_PREVIEW Set_teamId(string value)
							{
								request.AddString("teamId", value);
								return this;
							}
			
					}
					
					/// <summary>
					/// Challenge variant of the preview-skip event, with a team id and an optional
					/// challenge instance id.
					/// </summary>
					public class LogChallengeEventRequest_CLAN_WARS_SKIP_PREVIEW : GSTypedRequest<LogChallengeEventRequest_CLAN_WARS_SKIP_PREVIEW, GameSparks.Api.Responses.LogChallengeEventResponse>
					{
						public LogChallengeEventRequest_CLAN_WARS_SKIP_PREVIEW() : 
								base("LogChallengeEventRequest")
						{
							request.AddString("eventKey", "CLAN_WARS_SKIP_PREVIEW");
						}

						protected override GSTypedResponse BuildResponse(GSObject response)
						{
							return new GameSparks.Api.Responses.LogChallengeEventResponse(response as GSData);
						}

						public LogChallengeEventRequest_CLAN_WARS_SKIP_PREVIEW SetChallengeInstanceId(string challengeInstanceId)
						{
							request.AddString("challengeInstanceId", challengeInstanceId);
							return this;
						}
						
							public LogChallengeEventRequest_CLAN_WARS_SKIP_PREVIEW Set_teamId(string value)
							{
								request.AddString("teamId", value);
								return this;
							}
			
					}
				





				
					/// <summary>
					/// Plain request for the war-skip event. It has the same single teamId
					/// attribute as the preview skip, and only the event key differs.
					/// </summary>
					public class LogEventRequest_CLAN_WARS_SKIP_WAR : GSTypedRequest<LogEventRequest_CLAN_WARS_SKIP_WAR, GameSparks.Api.Responses.LogEventResponse>
					{
						public LogEventRequest_CLAN_WARS_SKIP_WAR() : 
								base("LogEventRequest")
						{
							request.AddString("eventKey", "CLAN_WARS_SKIP_WAR");
						}

						protected override GSTypedResponse BuildResponse(GSObject response)
						{
							return new GameSparks.Api.Responses.LogEventResponse(response as GSData);
						}
						
							public LogEventRequest_CLAN_WARS_SKIP_WAR Set_teamId(string value)
							{
								request.AddString("teamId", value);
								return this;
							}
			
					}
					
					/// <summary>
					/// Challenge variant of the war-skip event. The caller chooses the plain or the
					/// challenge class; the event key is the same in both.
					/// </summary>
					public class LogChallengeEventRequest_CLAN_WARS_SKIP_WAR : GSTypedRequest<LogChallengeEventRequest_CLAN_WARS_SKIP_WAR, GameSparks.Api.Responses.LogChallengeEventResponse>
					{
						public LogChallengeEventRequest_CLAN_WARS_SKIP_WAR() : 
								base("LogChallengeEventRequest")
						{
							request.AddString("eventKey", "CLAN_WARS_SKIP_WAR");
						}

						protected override GSTypedResponse BuildResponse(GSObject response)
						{
							return new GameSparks.Api.Responses.LogChallengeEventResponse(response as GSData);
						}

						public LogChallengeEventRequest_CLAN_WARS_SKIP_WAR SetChallengeInstanceId(string challengeInstanceId)
						{
							request.AddString("challengeInstanceId", challengeInstanceId);
							return this;
						}
						
							public LogChallengeEventRequest_CLAN_WARS_SKIP_WAR Set_teamId(string value)
							{
								request.AddString("teamId", value);
								return this;
							}
			
					}
				





				
					/// <summary>
					/// Plain request for the clean-up task event. It takes two numeric attributes,
					/// entryCount and expiryDays, and three string attributes naming a collection,
					/// a timestamp field and an upload.
					/// </summary>
					public class LogEventRequest_CLEAN_UP_TASK : GSTypedRequest<LogEventRequest_CLEAN_UP_TASK, GameSparks.Api.Responses.LogEventResponse>
					{
						public LogEventRequest_CLEAN_UP_TASK() : 
								base("LogEventRequest")
						{
							request.AddString("eventKey", "CLEAN_UP_TASK");
						}

						protected override GSTypedResponse BuildResponse(GSObject response)
						{
							return new GameSparks.Api.Responses.LogEventResponse(response as GSData);
						}
						
							/// <summary>
							/// Stored as a number via AddNumber, with no lower or upper bound
							/// enforced here; zero or negative values pass through unchanged.
							/// </summary>
							public LogEventRequest_CLEAN_UP_TASK Set_entryCount(long value)
							{
								request.AddNumber("entryCount", value);
								return this;
							}
			
							public LogEventRequest_CLEAN_UP_TASK Set_expiryDays(long value)
							{
								request.AddNumber("expiryDays", value);
								return this;
							}
			
							/// <summary>
							/// The three name setters below all store strings. A null name is
							/// passed straight to AddString without any check in this class.
							/// </summary>
							public LogEventRequest_CLEAN_UP_TASK Set_collectionName(string value)
							{
								request.AddString("collectionName", value);
								return this;
							}
			
							public LogEventRequest_CLEAN_UP_TASK Set_timestampName(string value)
							{
								request.AddString("timestampName", value);
								return this;
							}
			
							public LogEventRequest_CLEAN_UP_TASK Set_uploadName(string value)
							{
								request.AddString("uploadName", value);
								return this;
							}
			
					}
					
					/// <summary>
					/// Challenge variant of the clean-up task, sending the same five keys as the
					/// plain class plus the challenge instance id.
					/// </summary>
					public class LogChallengeEventRequest_CLEAN_UP_TASK : GSTypedRequest<LogChallengeEventRequest_CLEAN_UP_TASK, GameSparks.Api.Responses.LogChallengeEventResponse>
					{
						public LogChallengeEventRequest_CLEAN_UP_TASK() : 
								base("LogChallengeEventRequest")
						{
							request.AddString("eventKey", "CLEAN_UP_TASK");
						}

						protected override GSTypedResponse BuildResponse(GSObject response)
						{
							return new GameSparks.Api.Responses.LogChallengeEventResponse(response as GSData);
						}

						public LogChallengeEventRequest_CLEAN_UP_TASK SetChallengeInstanceId(string challengeInstanceId)
						{
							request.AddString("challengeInstanceId", challengeInstanceId);
							return this;
						}
						
							/// <summary>
							/// Mirrors the plain class's entryCount setter, key for key.
							/// </summary>
							public LogChallengeEventRequest_CLEAN_UP_TASK Set_entryCount(long value)
							{
								request.AddNumber("entryCount", value);
								return this;
							}
			
							public LogChallengeEventRequest_CLEAN_UP_TASK Set_expiryDays(long value)
							{
								request.AddNumber("expiryDays", value);
								return this;
							}
			
							public LogChallengeEventRequest_CLEAN_UP_TASK Set_collectionName(string value)
							{
								request.AddString("collectionName", value);
								return this;
							}
			
							public LogChallengeEventRequest_CLEAN_UP_TASK Set_timestampName(string value)
							{
								request.AddString("timestampName", value);
								return this;
							}
			
							public LogChallengeEventRequest_CLEAN_UP_TASK Set_uploadName(string value)
							{
								request.AddString("uploadName", value);
								return this;
							}
			
					}
				





				
					/// <summary>
					/// Plain request for the debug log event, carrying type, message and clanId
					/// strings. All three are optional here, since no setter is required before
					/// sending.
					/// </summary>
					public class LogEventRequest_DEBUG_LOG : GSTypedRequest<LogEventRequest_DEBUG_LOG, GameSparks.Api.Responses.LogEventResponse>
					{
						public LogEventRequest_DEBUG_LOG() : 
								base("LogEventRequest")
						{
							request.AddString("eventKey", "DEBUG_LOG");
						}

						protected override GSTypedResponse BuildResponse(GSObject response)
						{
							return new GameSparks.Api.Responses.LogEventResponse(response as GSData);
						}
						
							/// <summary>
							/// Writes "type" as a string, so the value is sent as given with no
							/// check against a fixed set of values.
							/// </summary>
							public LogEventRequest_DEBUG_LOG Set_type(string value)
							{
								request.AddString("type", value);
								return this;
							}
			
							public LogEventRequest_DEBUG_LOG Set_message(string value)
							{
								request.AddString("message", value);
								return this;
							}
			
							public LogEventRequest_DEBUG_LOG Set_clanId(string value)
							{
								request.AddString("clanId", value);
								return this;
							}
			
					}
					
					/// <summary>
					/// Challenge variant of the debug log event, with the same three string keys
					/// plus the challenge instance id.
					/// </summary>
					public class LogChallengeEventRequest_DEBUG_LOG : GSTypedRequest<LogChallengeEventRequest_DEBUG_LOG, GameSparks.Api.Responses.LogChallengeEventResponse>
					{
						public LogChallengeEventRequest_DEBUG_LOG() : 
								base("LogChallengeEventRequest")
						{
							request.AddString("eventKey", "DEBUG_LOG");
						}

						protected override GSTypedResponse BuildResponse(GSObject response)
						{
							return new GameSparks.Api.Responses.LogChallengeEventResponse(response as GSData);
						}

						public LogChallengeEventRequest_DEBUG_LOG SetChallengeInstanceId(string challengeInstanceId)
						{
							request.AddString("challengeInstanceId", challengeInstanceId);
							return this;
						}
						
							public LogChallengeEventRequest_DEBUG_LOG Set_type(string value)
							{
								request.AddString("type", value);
								return this;
							}
			
							public LogChallengeEventRequest_DEBUG_LOG Set_message(string value)
							{
								request.AddString("message", value);
								return this;
							}
			
							public LogChallengeEventRequest_DEBUG_LOG Set_clanId(string value)
							{
								request.AddString("clanId", value);
								return this;
							}
			
					}
				





				
					/// <summary>
					/// Plain request whose only content is its event key; the class has no setters,
					/// so constructing it is all the setup it needs.
					/// </summary>
					public class LogEventRequest_DEBUG_CLAN_WARS_SET_SEARCHING : GSTypedRequest<LogEventRequest_DEBUG_CLAN_WARS_SET_SEARCHING, GameSparks.Api.Responses.LogEventResponse>
					{
						public LogEventRequest_DEBUG_CLAN_WARS_SET_SEARCHING() : 
								base("LogEventRequest")
						{
							request.AddString("eventKey", "DEBUG_CLAN_WARS_SET_SEARCHING");
						}

						protected override GSTypedResponse BuildResponse(GSObject response)
						{
							return new GameSparks.Api.Responses.LogEventResponse(response as GSData);
						}
						
					}
					
					/// <summary>
					/// Challenge variant of the set-searching debug event; its only optional data
					/// is the challenge instance id.
					/// </summary>
					public class LogChallengeEventRequest_DEBUG_CLAN_WARS_SET_SEARCHING : GSTypedRequest<LogChallengeEventRequest_DEBUG_CLAN_WARS_SET_SEARCHING, GameSparks.Api.Responses.LogChallengeEventResponse>
					{
						public LogChallengeEventRequest_DEBUG_CLAN_WARS_SET_SEARCHING() : 
								base("LogChallengeEventRequest")
						{
							request.AddString("eventKey", "DEBUG_CLAN_WARS_SET_SEARCHING");
						}

						protected override GSTypedResponse BuildResponse(GSObject response)
						{
							return new GameSparks.Api.Responses.LogChallengeEventResponse(response as GSData);
						}

						public LogChallengeEventRequest_DEBUG_CLAN_WARS_SET_SEARCHING SetChallengeInstanceId(string challengeInstanceId)
						{
							request.AddString("challengeInstanceId", challengeInstanceId);
							return this;
						}
						
					}
				





				
					/// <summary>
					/// Plain request for the end-shard debug event. Like the set-searching event,
					/// it sends nothing but the event key.
					/// </summary>
					public class LogEventRequest_DEBUG_END_SHARD_NOW : GSTypedRequest<LogEventRequest_DEBUG_END_SHARD_NOW, GameSparks.Api.Responses.LogEventResponse>
					{
						public LogEventRequest_DEBUG_END_SHARD_NOW() : 
								base("LogEventRequest")
						{
							request.AddString("eventKey", "DEBUG_END_SHARD_NOW");
						}

						protected override GSTypedResponse BuildResponse(GSObject response)
						{
							return new GameSparks.Api.Responses.LogEventResponse(response as GSData);
						}
						
					}
					
					/// <summary>
					/// Challenge variant of the end-shard debug event, adding only the challenge
					/// instance setter.
					/// </summary>
					public class LogChallengeEventRequest_DEBUG_END_SHARD_NOW : GSTypedRequest<LogChallengeEventRequest_DEBUG_END_SHARD_NOW, GameSparks.Api.Responses.LogChallengeEventResponse>
					{
						public LogChallengeEventRequest_DEBUG_END_SHARD_NOW() : 
								base("LogChallengeEventRequest")
						{
							request.AddString("eventKey", "DEBUG_END_SHARD_NOW");
						}

						protected override GSTypedResponse BuildResponse(GSObject response)
						{
							return new GameSparks.Api.Responses.LogChallengeEventResponse(response as GSData);
						}

						public LogChallengeEventRequest_DEBUG_END_SHARD_NOW SetChallengeInstanceId(string challengeInstanceId)
						{
							request.AddString("challengeInstanceId", challengeInstanceId);
							return this;
						}
						
					}
				





				
					/// <summary>
					/// Plain request for rebuilding the clan leaderboard. Unlike the events above,
					/// it has no challenge-scoped counterpart in this namespace.
					/// </summary>
					public class LogEventRequest_DEBUG_REBUILD_CLAN_LEADERBOARD : GSTypedRequest<LogEventRequest_DEBUG_REBUILD_CLAN_LEADERBOARD, GameSparks.Api.Responses.LogEventResponse>
					{
						public LogEventRequest_DEBUG_REBUILD_CLAN_LEADERBOARD() : 
								base("LogEventRequest")
						{
							request.AddString("eventKey", "DEBUG_REBUILD_CLAN_LEADERBOARD");
						}

						protected override GSTypedResponse BuildResponse(GSObject response)
						{
							return new GameSparks.Api.Responses.LogEventResponse(response as GSData);
						}
						
							/// <summary>
							/// minSeasonIndex, entryCount and offset are each stored as numbers.
							/// Any of them may be left unset, and then that key is simply absent
							/// from the request.
							/// </summary>
							public LogEventRequest_DEBUG_REBUILD_CLAN_LEADERBOARD Set_minSeasonIndex(long value)
							{
								request.AddNumber("minSeasonIndex", value);
								return this;
							}
			
							public LogEventRequest_DEBUG_REBUILD_CLAN_LEADERBOARD Set_entryCount(long value)
							{
								request.AddNumber("entryCount", value);
								return this;
							}
			
							/// <summary>
							/// Writes "offset" as a number. For example,
							/// Set_entryCount(100).Set_offset(200) sends entryCount 100 and offset
							/// 200 beside the fixed event key.
							/// </summary>
							public LogEventRequest_DEBUG_REBUILD_CLAN_LEADERBOARD Set_offset(long value)
							{
								request.AddNumber("offset", value);
								return this;
							}
			
					}
					

}
