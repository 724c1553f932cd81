// Stand-in for the FlatBuffers C# runtime's FlatBufferBuilder (old class-based API, namespace
// FlatBuffers). The package Google.FlatBuffers writes the bytes, so the result is real FlatBuffers data:
// a field equal to its default is left out, and SizedByteArray returns only the bytes in use.
namespace FlatBuffers
{
    public class FlatBufferBuilder
    {
        private Google.FlatBuffers.FlatBufferBuilder inner;

        public FlatBufferBuilder(int initialSize)
        {
            inner = new Google.FlatBuffers.FlatBufferBuilder(initialSize);
        }

        public StringOffset CreateString(string s)
        {
            return new StringOffset(inner.CreateString(s).Value);
        }

        public void StartObject(int numfields)
        {
            inner.StartTable(numfields);
        }

        public int EndObject()
        {
            return inner.EndTable();
        }

        public void AddBool(int o, bool x, bool d)
        {
            inner.AddBool(o, x, d);
        }

        public void AddByte(int o, byte x, byte d)
        {
            inner.AddByte(o, x, d);
        }

        public void AddInt(int o, int x, int d)
        {
            inner.AddInt(o, x, d);
        }

        public void AddLong(int o, long x, long d)
        {
            inner.AddLong(o, x, d);
        }

        public void AddDouble(int o, double x, double d)
        {
            inner.AddDouble(o, x, d);
        }

        public void AddOffset(int o, int x, int d)
        {
            inner.AddOffset(o, x, d);
        }

        // An element of the vector being built, added last to first.
        public void AddOffset(int off)
        {
            inner.AddOffset(off);
        }

        public void StartVector(int elemSize, int count, int alignment)
        {
            inner.StartVector(elemSize, count, alignment);
        }

        public VectorOffset EndVector()
        {
            return new VectorOffset(inner.EndVector().Value);
        }

        public void Finish(int rootTable)
        {
            inner.Finish(rootTable);
        }

        public byte[] SizedByteArray()
        {
            return inner.SizedByteArray();
        }
    }
}
