// Stand-in for the FlatBuffers C# runtime's Table (old class-based API, namespace FlatBuffers): the base
// class of the generated tables in src/Common. The package Google.FlatBuffers has Table as a struct, so
// this class keeps bb and bb_pos and hands each lookup to that struct.
namespace FlatBuffers
{
    public abstract class Table
    {
        protected int bb_pos;
        protected ByteBuffer bb;

        private Google.FlatBuffers.Table Inner
        {
            get { return new Google.FlatBuffers.Table(bb_pos, bb.Inner); }
        }

        // Position of the field in the table, relative to bb_pos; 0 when the field is absent.
        protected int __offset(int vtableOffset)
        {
            return Inner.__offset(vtableOffset);
        }

        protected int __indirect(int offset)
        {
            return Inner.__indirect(offset);
        }

        protected string __string(int offset)
        {
            return Inner.__string(offset);
        }

        protected int __vector_len(int offset)
        {
            return Inner.__vector_len(offset);
        }

        protected int __vector(int offset)
        {
            return Inner.__vector(offset);
        }
    }
}
