// Stand-in for the GameSparks SDK: GSTypedResponse, the base of every typed response and message.
using Newtonsoft.Json.Linq;

namespace GameSparks.Core
{
    /// <summary>A response read from the service's answer data; an answer holding "error" has errors.</summary>
    public class GSTypedResponse
    {
        /// <summary>The answer data (public: the game's entries read it through a GSTypedResponse cast).</summary>
        public readonly GSData response;

        public GSTypedResponse(GSData response)
        {
            this.response = response ?? new GSData();
        }

        public bool HasErrors { get { return response.ContainsKey("error"); } }

        public GSData Errors { get { return response.GetGSData("error"); } }

        public GSData ScriptData { get { return response.GetGSData("scriptData"); } }

        public GSData BaseData { get { return response; } }

        public string JSONString { get { return response.JSON; } }

        /// <summary>The answer parsed anew as a JSON object.</summary>
        public JObject JSONBody { get { return JObject.Parse(JSONString); } }
    }
}
