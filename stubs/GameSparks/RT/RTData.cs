// Stand-in for the GameSparks SDK: RTData, indexed values of a real-time packet, and RTVector.
using System.Collections.Generic;

namespace GameSparks.RT
{
    public class RTData
    {
        readonly Dictionary<uint, RTVector> vectors = new Dictionary<uint, RTVector>();

        public RTData SetRTVector(uint index, RTVector value)
        {
            vectors[index] = value;
            return this;
        }

        public RTVector? GetRTVector(uint index)
        {
            RTVector value;
            return vectors.TryGetValue(index, out value) ? value : (RTVector?)null;
        }
    }

    /// <summary>A vector of two to four components; the ones not given are null.</summary>
    public struct RTVector
    {
        public float? x, y, z, w;

        public RTVector(float x, float y) : this() { this.x = x; this.y = y; }
        public RTVector(float x, float y, float z) : this(x, y) { this.z = z; }
        public RTVector(float x, float y, float z, float w) : this(x, y, z) { this.w = w; }
    }
}
