/*
 * FlatBuffers table for a record of an int Index, a long EndTimeTick, two raw bytes Use and Auto,
 * and an int UpgradeLevel. Readers bind with GetRootAsFlat_Quest and read each field through its
 * vtable slot, getting 0 for fields that were never written. Writers open the table with
 * StartFlat_Quest, add fields and close it with EndFlat_Quest, or use CreateFlat_Quest for all
 * five.
 */
namespace Common
{

    using System;
    using FlatBuffers;

    public sealed class Flat_Quest : Table
    {
        public Flat_Quest() { }

        public static Flat_Quest GetRootAsFlat_Quest(ByteBuffer _bb) { return GetRootAsFlat_Quest(_bb, new Flat_Quest()); }
        public static Flat_Quest GetRootAsFlat_Quest(ByteBuffer _bb, Flat_Quest obj) { return (obj.__init(_bb.GetInt(_bb.Position) + _bb.Position, _bb)); }
        public Flat_Quest __init(int _i, ByteBuffer _bb) { bb_pos = _i; bb = _bb; return this; }

        public int Index { get { int o = __offset(4); return o != 0 ? bb.GetInt(o + bb_pos) : (int)0; } }
        public long EndTimeTick { get { int o = __offset(6); return o != 0 ? bb.GetLong(o + bb_pos) : (long)0; } }
        /// <summary>
        /// Use and Auto are plain bytes, not bools: values 0 to 255 come back unchanged, unlike the
        /// bool fields of the other tables here.
        /// </summary>
        public byte Use { get { int o = __offset(8); return o != 0 ? bb.Get(o + bb_pos) : (byte)0; } }
        public byte Auto { get { int o = __offset(10); return o != 0 ? bb.Get(o + bb_pos) : (byte)0; } }
        public int UpgradeLevel { get { int o = __offset(12); return o != 0 ? bb.GetInt(o + bb_pos) : (int)0; } }

        public static Offset<Flat_Quest> CreateFlat_Quest(FlatBufferBuilder builder,
            int Index = 0,
            long EndTimeTick = 0,
            byte Use = 0,
            byte Auto = 0,
            int UpgradeLevel = 0)
        {
            // StartObject(5) reserves one vtable slot per field, and AddUpgradeLevel's slot 4 is
            // the last of them.
            builder.StartObject(5);
            // Fields go in by size: the long, then both ints, then the two bytes.
            Flat_Quest.AddEndTimeTick(builder, EndTimeTick);
            Flat_Quest.AddUpgradeLevel(builder, UpgradeLevel);
            Flat_Quest.AddIndex(builder, Index);
            Flat_Quest.AddAuto(builder, Auto);
            Flat_Quest.AddUse(builder, Use);
            return Flat_Quest.EndFlat_Quest(builder);
        }

        public static void StartFlat_Quest(FlatBufferBuilder builder) { builder.StartObject(5); }
        public static void AddIndex(FlatBufferBuilder builder, int Index) { builder.AddInt(0, Index, 0); }
        public static void AddEndTimeTick(FlatBufferBuilder builder, long EndTimeTick) { builder.AddLong(1, EndTimeTick, 0); }
        public static void AddUse(FlatBufferBuilder builder, byte Use) { builder.AddByte(2, Use, 0); }
        public static void AddAuto(FlatBufferBuilder builder, byte Auto) { builder.AddByte(3, Auto, 0); }
        public static void AddUpgradeLevel(FlatBufferBuilder builder, int UpgradeLevel) { builder.AddInt(4, UpgradeLevel, 0); }
        public static Offset<Flat_Quest> EndFlat_Quest(FlatBufferBuilder builder)
        {
            int o = builder.EndObject();
            return new Offset<Flat_Quest>(o);
        }
    };


}
