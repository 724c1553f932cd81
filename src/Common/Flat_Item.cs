/*
 * FlatBuffers table of three ints (Index, Level, Count) and one bool (Explan), read in place from
 * a ByteBuffer and written through a FlatBufferBuilder. The single-argument GetRootAsFlat_Item
 * allocates a fresh reader, while the two-argument form reuses one. The Start, Add and End methods
 * must be called in that order on one builder, which CreateFlat_Item does for all four fields.
 */
namespace Common
{

    using System;
    using FlatBuffers;

    public sealed class Flat_Item : Table
    {
        public Flat_Item() { }

        public static Flat_Item GetRootAsFlat_Item(ByteBuffer _bb) { return GetRootAsFlat_Item(_bb, new Flat_Item()); }
        public static Flat_Item GetRootAsFlat_Item(ByteBuffer _bb, Flat_Item obj) { return (obj.__init(_bb.GetInt(_bb.Position) + _bb.Position, _bb)); }
        public Flat_Item __init(int _i, ByteBuffer _bb) { bb_pos = _i; bb = _bb; return this; }

        public int Index { get { int o = __offset(4); return o != 0 ? bb.GetInt(o + bb_pos) : (int)0; } }
        public int Level { get { int o = __offset(6); return o != 0 ? bb.GetInt(o + bb_pos) : (int)0; } }
        public int Count { get { int o = __offset(8); return o != 0 ? bb.GetInt(o + bb_pos) : (int)0; } }
        /// <summary>
        /// Explan is stored as one byte, and any nonzero byte reads as true.
        /// </summary>
        public bool Explan { get { int o = __offset(10); return o != 0 ? 0 != bb.Get(o + bb_pos) : (bool)false; } }

        public static Offset<Flat_Item> CreateFlat_Item(FlatBufferBuilder builder,
            int Index = 0,
            int Level = 0,
            int Count = 0,
            bool Explan = false)
        {
            builder.StartObject(4);
            // Ints are added in descending slot order before the bool. Each property finds its
            // value by slot, whatever order the fields were added in.
            Flat_Item.AddCount(builder, Count);
            Flat_Item.AddLevel(builder, Level);
            Flat_Item.AddIndex(builder, Index);
            Flat_Item.AddExplan(builder, Explan);
            return Flat_Item.EndFlat_Item(builder);
        }

        public static void StartFlat_Item(FlatBufferBuilder builder) { builder.StartObject(4); }
        public static void AddIndex(FlatBufferBuilder builder, int Index) { builder.AddInt(0, Index, 0); }
        public static void AddLevel(FlatBufferBuilder builder, int Level) { builder.AddInt(1, Level, 0); }
        public static void AddCount(FlatBufferBuilder builder, int Count) { builder.AddInt(2, Count, 0); }
        public static void AddExplan(FlatBufferBuilder builder, bool Explan) { builder.AddBool(3, Explan, false); }
        public static Offset<Flat_Item> EndFlat_Item(FlatBufferBuilder builder)
        {
            int o = builder.EndObject();
            return new Offset<Flat_Item>(o);
        }
    };


}
