// Stand-in for the FlatBuffers C# runtime's ByteBuffer (old class-based API, namespace FlatBuffers):
// reads little-endian values at absolute positions. The package Google.FlatBuffers does the reading.
namespace FlatBuffers
{
    public class ByteBuffer
    {
        internal Google.FlatBuffers.ByteBuffer Inner;

        public ByteBuffer(byte[] buffer)
        {
            Inner = new Google.FlatBuffers.ByteBuffer(buffer);
        }

        public int Position
        {
            get { return Inner.Position; }
        }

        public byte Get(int index)
        {
            return Inner.Get(index);
        }

        public int GetInt(int index)
        {
            return Inner.GetInt(index);
        }

        public long GetLong(int index)
        {
            return Inner.GetLong(index);
        }

        public double GetDouble(int index)
        {
            return Inner.GetDouble(index);
        }
    }
}
