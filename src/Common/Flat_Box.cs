/*
 * FlatBuffers table holding an int Index, a long EndTime and three bools (Success, Open, Explan).
 * GetRootAsFlat_Box binds a reader to a buffer, and the properties read each field through its
 * vtable slot. They fall back to 0 or false when a field is absent. A builder writes one through
 * StartFlat_Box, the Add methods and EndFlat_Box, or in one call via CreateFlat_Box.
 */
namespace Common
{

    using System;
    using FlatBuffers;

    public sealed class Flat_Box : Table
    {
        public Flat_Box() { }

        public static Flat_Box GetRootAsFlat_Box(ByteBuffer _bb) { return GetRootAsFlat_Box(_bb, new Flat_Box()); }
        public static Flat_Box GetRootAsFlat_Box(ByteBuffer _bb, Flat_Box obj) { return (obj.__init(_bb.GetInt(_bb.Position) + _bb.Position, _bb)); }
        /// <summary>
        /// Rebinds this object to a new position and buffer, so one instance can be reused to read
        /// many tables without allocating.
        /// </summary>
        public Flat_Box __init(int _i, ByteBuffer _bb) { bb_pos = _i; bb = _bb; return this; }

        public int Index { get { int o = __offset(4); return o != 0 ? bb.GetInt(o + bb_pos) : (int)0; } }
        /// <summary>
        /// Reads 8 bytes at the field's position. A zero EndTime is normally not stored at all,
        /// because AddLong skips values equal to its default unless the builder forces defaults.
        /// </summary>
        public long EndTime { get { int o = __offset(6); return o != 0 ? bb.GetLong(o + bb_pos) : (long)0; } }
        public bool Success { get { int o = __offset(8); return o != 0 ? 0 != bb.Get(o + bb_pos) : (bool)false; } }
        public bool Open { get { int o = __offset(10); return o != 0 ? 0 != bb.Get(o + bb_pos) : (bool)false; } }
        public bool Explan { get { int o = __offset(12); return o != 0 ? 0 != bb.Get(o + bb_pos) : (bool)false; } }

        public static Offset<Flat_Box> CreateFlat_Box(FlatBufferBuilder builder,
            int Index = 0,
            long EndTime = 0,
            bool Success = false,
            bool Open = false,
            bool Explan = false)
        {
            builder.StartObject(5);
            // The 8-byte long goes in first, then the int, then the three bools, from largest to
            // smallest.
            Flat_Box.AddEndTime(builder, EndTime);
            Flat_Box.AddIndex(builder, Index);
            Flat_Box.AddExplan(builder, Explan);
            Flat_Box.AddOpen(builder, Open);
            Flat_Box.AddSuccess(builder, Success);
            return Flat_Box.EndFlat_Box(builder);
        }

        public static void StartFlat_Box(FlatBufferBuilder builder) { builder.StartObject(5); }
        public static void AddIndex(FlatBufferBuilder builder, int Index) { builder.AddInt(0, Index, 0); }
        public static void AddEndTime(FlatBufferBuilder builder, long EndTime) { builder.AddLong(1, EndTime, 0); }
        public static void AddSuccess(FlatBufferBuilder builder, bool Success) { builder.AddBool(2, Success, false); }
        public static void AddOpen(FlatBufferBuilder builder, bool Open) { builder.AddBool(3, Open, false); }
        public static void AddExplan(FlatBufferBuilder builder, bool Explan) { builder.AddBool(4, Explan, false); }
        public static Offset<Flat_Box> EndFlat_Box(FlatBufferBuilder builder)
        {
            int o = builder.EndObject();
            return new Offset<Flat_Box>(o);
        }
    };


}
