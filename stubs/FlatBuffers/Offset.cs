// Stand-in for the FlatBuffers C# runtime's offset types (old class-based API, namespace FlatBuffers):
// positions of tables, strings and vectors written by FlatBufferBuilder.
namespace FlatBuffers
{
    public struct Offset<T> where T : class
    {
        public int Value;

        public Offset(int value)
        {
            Value = value;
        }
    }

    public struct StringOffset
    {
        public int Value;

        public StringOffset(int value)
        {
            Value = value;
        }
    }

    public struct VectorOffset
    {
        public int Value;

        public VectorOffset(int value)
        {
            Value = value;
        }
    }
}
