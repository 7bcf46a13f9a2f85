// Stand-ins for the GameSparks real-time SDK's GameSparks.RT.RTData (an indexed packet payload) and
// RTVector (a vector of 2 to 4 components; the missing ones stay null). Only the vector slots the
// project's RTDataExtensions use are kept.
using System.Collections.Generic;

namespace GameSparks.RT
{
    public struct RTVector
    {
        public float? x, y, z, w;

        public RTVector(float x, float y) : this() { this.x = x; this.y = y; }
        public RTVector(float x, float y, float z) : this(x, y) { this.z = z; }
        public RTVector(float x, float y, float z, float w) : this(x, y, z) { this.w = w; }
    }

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
            if (vectors.TryGetValue(index, out value))
                return value;
            return null;
        }
    }
}
