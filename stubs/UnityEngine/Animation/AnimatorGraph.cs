// Stand-in for the Unity engine: an animator controller's states and transitions, read from a JSON asset.
//
// {"defaultState": "Idle",
//  "states": [{"name", "tag", "length" (seconds), "loop", "rootSpeed" (the root's motion forward, units a second),
//              "events": [{"time" (seconds), "functionName"}], "transitions": [transition],
//              "behaviours": [{"$type" (a StateMachineBehaviour class), fields...}]}],
//  "anyState": [transition]}
// transition: {"to": state, "exitTime": normalized time it waits for (none: it does not wait), "conditions": [...]};
// a condition is "p" (trigger set or bool true), "!p" (bool false), "p=3", "p!=3", "p>0.5", "p<0.5" (int or float).
// A transition with no exit time and no condition is never taken; any state's transitions never go to the state playing.
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    internal sealed class AnimatorGraph
    {
        internal sealed class Condition { internal int hash; internal char mode; internal float value; }
        internal sealed class Transition { internal int toHash; internal float exitTime = -1f; internal Condition[] conditions; }
        internal sealed class State
        {
            internal int hash, tagHash;
            internal float length, rootSpeed;
            internal bool loop;
            internal AnimationClip clip;
            internal Transition[] transitions;
            internal StateMachineBehaviour[] behaviours;
        }

        readonly Dictionary<int, State> m_States = new Dictionary<int, State>();
        internal int defaultHash;
        internal Transition[] anyState;

        internal State Find(int hash) { State s; return m_States.TryGetValue(hash, out s) ? s : null; }

        // The first transition of the list that holds, its triggers consumed.
        internal Transition Take(Transition[] transitions, Animator animator, State playing)
        {
            foreach (Transition t in transitions)
            {
                if (transitions == anyState && t.toHash == playing.hash) continue;
                if (t.exitTime < 0f && t.conditions.Length == 0) continue;
                float normalized = animator.GetCurrentAnimatorStateInfo(0).normalizedTime;
                if (t.exitTime >= 0f && normalized < t.exitTime) continue;
                bool holds = true;
                foreach (Condition c in t.conditions) holds &= animator.Holds(c);
                if (!holds) continue;
                foreach (Condition c in t.conditions) animator.Consume(c);
                return t;
            }
            return null;
        }

        internal static RuntimeAnimatorController Read(JObject o)
        {
            AnimatorGraph graph = new AnimatorGraph();
            List<AnimationClip> clips = new List<AnimationClip>();
            graph.defaultHash = Animator.StringToHash((string)o["defaultState"]);
            graph.anyState = Transitions(o["anyState"]);
            foreach (JObject s in (JArray)o["states"] ?? new JArray())
            {
                State state = new State
                {
                    hash = Animator.StringToHash((string)s["name"]),
                    tagHash = Animator.StringToHash((string)s["tag"] ?? ""),
                    length = (float?)s["length"] ?? 1f,
                    loop = (bool?)s["loop"] ?? false,
                    rootSpeed = (float?)s["rootSpeed"] ?? 0f,
                    transitions = Transitions(s["transitions"]),
                };
                List<StateMachineBehaviour> behaviours = new List<StateMachineBehaviour>();
                foreach (JObject b in (JArray)s["behaviours"] ?? new JArray())
                {
                    StateMachineBehaviour behaviour = (StateMachineBehaviour)ScriptableObject.CreateInstance(Resources.FindType((string)b["$type"]));
                    JsonUtility.FromJsonOverwrite(b.ToString(), behaviour);
                    behaviours.Add(behaviour);
                }
                state.behaviours = behaviours.ToArray();
                List<AnimationEvent> events = new List<AnimationEvent>();
                foreach (JObject e in (JArray)s["events"] ?? new JArray())
                    events.Add(new AnimationEvent { time = (float)e["time"], functionName = (string)e["functionName"] });
                state.clip = new AnimationClip { name = (string)s["name"], length = state.length, events = events.ToArray() };
                clips.Add(state.clip);
                graph.m_States[state.hash] = state;
            }
            return new RuntimeAnimatorController { graph = graph, animationClips = clips.ToArray() };
        }

        static Transition[] Transitions(JToken list)
        {
            List<Transition> result = new List<Transition>();
            foreach (JObject t in (JArray)list ?? new JArray())
            {
                List<Condition> conditions = new List<Condition>();
                foreach (JToken c in (JArray)t["conditions"] ?? new JArray()) conditions.Add(ReadCondition((string)c));
                result.Add(new Transition { toHash = Animator.StringToHash((string)t["to"]), exitTime = (float?)t["exitTime"] ?? -1f, conditions = conditions.ToArray() });
            }
            return result.ToArray();
        }

        static Condition ReadCondition(string text)
        {
            if (text.StartsWith("!")) return new Condition { hash = Animator.StringToHash(text.Substring(1)), mode = '!' };
            foreach (string op in new[] { "!=", "=", ">", "<" })
            {
                int at = text.IndexOf(op, System.StringComparison.Ordinal);
                if (at < 0) continue;
                return new Condition
                {
                    hash = Animator.StringToHash(text.Substring(0, at)),
                    mode = op == "!=" ? '#' : op[0],
                    value = float.Parse(text.Substring(at + op.Length), System.Globalization.CultureInfo.InvariantCulture),
                };
            }
            return new Condition { hash = Animator.StringToHash(text), mode = '?' };
        }
    }
}
