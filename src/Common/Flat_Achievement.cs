/*
 * FlatBuffers table for a record of two ints (Index, Condition) and two bools (Success, Reward).
 * Reading starts at GetRootAsFlat_Achievement, which points a Table at the buffer. Each property
 * then asks __offset for its vtable slot and returns the stored value, or the default when the
 * field was never written. Writing uses one FlatBufferBuilder: StartFlat_Achievement, any Add
 * calls, then EndFlat_Achievement, whose offset is what other tables or Finish take.
 * CreateFlat_Achievement does all three steps in one call.
 */
namespace Common
{

    using System;
    using FlatBuffers;

    public sealed class Flat_Achievement : Table
    {
        public Flat_Achievement() { }

        public static Flat_Achievement GetRootAsFlat_Achievement(ByteBuffer _bb) { return GetRootAsFlat_Achievement(_bb, new Flat_Achievement()); }
        /// <summary>
        /// The root is found through the 4-byte offset stored at the buffer's current position.
        /// Position 0 holding 16 puts the table at byte 16.
        /// </summary>
        public static Flat_Achievement GetRootAsFlat_Achievement(ByteBuffer _bb, Flat_Achievement obj) { return (obj.__init(_bb.GetInt(_bb.Position) + _bb.Position, _bb)); }
        public Flat_Achievement __init(int _i, ByteBuffer _bb) { bb_pos = _i; bb = _bb; return this; }

        /// <summary>
        /// Vtable offsets are 4 plus twice the field slot, so slot 0 reads at 4 and Condition's
        /// slot 1 at 6. An absent field makes __offset return 0 and the property return 0.
        /// </summary>
        public int Index { get { int o = __offset(4); return o != 0 ? bb.GetInt(o + bb_pos) : (int)0; } }
        public int Condition { get { int o = __offset(6); return o != 0 ? bb.GetInt(o + bb_pos) : (int)0; } }
        public bool Success { get { int o = __offset(8); return o != 0 ? 0 != bb.Get(o + bb_pos) : (bool)false; } }
        public bool Reward { get { int o = __offset(10); return o != 0 ? 0 != bb.Get(o + bb_pos) : (bool)false; } }

        public static Offset<Flat_Achievement> CreateFlat_Achievement(FlatBufferBuilder builder,
            int Index = 0,
            int Condition = 0,
            bool Success = false,
            bool Reward = false)
        {
            builder.StartObject(4);
            // The 4-byte ints are added before the 1-byte bools, which keeps alignment padding
            // small. Slots, not call order, decide where each property later looks.
            Flat_Achievement.AddCondition(builder, Condition);
            Flat_Achievement.AddIndex(builder, Index);
            Flat_Achievement.AddReward(builder, Reward);
            Flat_Achievement.AddSuccess(builder, Success);
            return Flat_Achievement.EndFlat_Achievement(builder);
        }

        public static void StartFlat_Achievement(FlatBufferBuilder builder) { builder.StartObject(4); }
        public static void AddIndex(FlatBufferBuilder builder, int Index) { builder.AddInt(0, Index, 0); }
        public static void AddCondition(FlatBufferBuilder builder, int Condition) { builder.AddInt(1, Condition, 0); }
        public static void AddSuccess(FlatBufferBuilder builder, bool Success) { builder.AddBool(2, Success, false); }
        public static void AddReward(FlatBufferBuilder builder, bool Reward) { builder.AddBool(3, Reward, false); }
        public static Offset<Flat_Achievement> EndFlat_Achievement(FlatBufferBuilder builder)
        {
            int o = builder.EndObject();
            return new Offset<Flat_Achievement>(o);
        }
    };


}
