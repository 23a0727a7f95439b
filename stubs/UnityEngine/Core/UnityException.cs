// Stand-in for the Unity engine: UnityException, the engine's own exception type.
using System;

namespace UnityEngine
{
    [Serializable]
    public class UnityException : Exception
    {
        public UnityException() { }
        public UnityException(string message) : base(message) { }
        public UnityException(string message, Exception innerException) : base(message, innerException) { }
    }
}
