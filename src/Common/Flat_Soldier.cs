/*
 * FlatBuffers table for a nine-field record: six ints (Index, Level, Enchant, Type, ScroolType,
 * HaveSoldier) and three bools (SlotAdd, SoldOut, Explan), interleaved by slot. Reading binds a
 * Table to a buffer through GetRootAsFlat_Soldier and resolves each property through its vtable
 * entry, so fields missing from a table read as 0 or false. Writing needs StartFlat_Soldier, then
 * Add calls, then EndFlat_Soldier on one builder. CreateFlat_Soldier performs that sequence with
 * every field.
 */
namespace Common
{

    using System;
    using FlatBuffers;

    public sealed class Flat_Soldier : Table
    {
        public Flat_Soldier() { }

        public static Flat_Soldier GetRootAsFlat_Soldier(ByteBuffer _bb) { return GetRootAsFlat_Soldier(_bb, new Flat_Soldier()); }
        /// <summary>
        /// The root offset is relative: with Position 8 and a stored 24, the table begins at byte
        /// 32.
        /// </summary>
        public static Flat_Soldier GetRootAsFlat_Soldier(ByteBuffer _bb, Flat_Soldier obj) { return (obj.__init(_bb.GetInt(_bb.Position) + _bb.Position, _bb)); }
        public Flat_Soldier __init(int _i, ByteBuffer _bb) { bb_pos = _i; bb = _bb; return this; }

        public int Index { get { int o = __offset(4); return o != 0 ? bb.GetInt(o + bb_pos) : (int)0; } }
        public int Level { get { int o = __offset(6); return o != 0 ? bb.GetInt(o + bb_pos) : (int)0; } }
        public int Enchant { get { int o = __offset(8); return o != 0 ? bb.GetInt(o + bb_pos) : (int)0; } }
        public int Type { get { int o = __offset(10); return o != 0 ? bb.GetInt(o + bb_pos) : (int)0; } }
        public bool SlotAdd { get { int o = __offset(12); return o != 0 ? 0 != bb.Get(o + bb_pos) : (bool)false; } }
        /// <summary>
        /// Slot 5 gives vtable offset 4 + 2 × 5 = 14. Every property here follows that rule, from
        /// Index at 4 to Explan at 20.
        /// </summary>
        public int ScroolType { get { int o = __offset(14); return o != 0 ? bb.GetInt(o + bb_pos) : (int)0; } }
        public bool SoldOut { get { int o = __offset(16); return o != 0 ? 0 != bb.Get(o + bb_pos) : (bool)false; } }
        public int HaveSoldier { get { int o = __offset(18); return o != 0 ? bb.GetInt(o + bb_pos) : (int)0; } }
        public bool Explan { get { int o = __offset(20); return o != 0 ? 0 != bb.Get(o + bb_pos) : (bool)false; } }

        public static Offset<Flat_Soldier> CreateFlat_Soldier(FlatBufferBuilder builder,
            int Index = 0,
            int Level = 0,
            int Enchant = 0,
            int Type = 0,
            bool SlotAdd = false,
            int ScroolType = 0,
            bool SoldOut = false,
            int HaveSoldier = 0,
            bool Explan = false)
        {
            // The slot count passed here, 9, must cover the highest slot used, which is 8 for
            // Explan.
            builder.StartObject(9);
            // All six ints are added in descending slot order before the three bools, so the
            // 4-byte values need no padding between them.
            Flat_Soldier.AddHaveSoldier(builder, HaveSoldier);
            Flat_Soldier.AddScroolType(builder, ScroolType);
            Flat_Soldier.AddType(builder, Type);
            Flat_Soldier.AddEnchant(builder, Enchant);
            Flat_Soldier.AddLevel(builder, Level);
            Flat_Soldier.AddIndex(builder, Index);
            Flat_Soldier.AddExplan(builder, Explan);
            Flat_Soldier.AddSoldOut(builder, SoldOut);
            Flat_Soldier.AddSlotAdd(builder, SlotAdd);
            return Flat_Soldier.EndFlat_Soldier(builder);
        }

        /// <summary>
        /// Between this call and EndFlat_Soldier no other table can be started on the same builder,
        /// because FlatBuffers tables cannot nest while being built.
        /// </summary>
        public static void StartFlat_Soldier(FlatBufferBuilder builder) { builder.StartObject(9); }
        public static void AddIndex(FlatBufferBuilder builder, int Index) { builder.AddInt(0, Index, 0); }
        public static void AddLevel(FlatBufferBuilder builder, int Level) { builder.AddInt(1, Level, 0); }
        public static void AddEnchant(FlatBufferBuilder builder, int Enchant) { builder.AddInt(2, Enchant, 0); }
        public static void AddType(FlatBufferBuilder builder, int Type) { builder.AddInt(3, Type, 0); }
        public static void AddSlotAdd(FlatBufferBuilder builder, bool SlotAdd) { builder.AddBool(4, SlotAdd, false); }
        public static void AddScroolType(FlatBufferBuilder builder, int ScroolType) { builder.AddInt(5, ScroolType, 0); }
        public static void AddSoldOut(FlatBufferBuilder builder, bool SoldOut) { builder.AddBool(6, SoldOut, false); }
        public static void AddHaveSoldier(FlatBufferBuilder builder, int HaveSoldier) { builder.AddInt(7, HaveSoldier, 0); }
        public static void AddExplan(FlatBufferBuilder builder, bool Explan) { builder.AddBool(8, Explan, false); }
        public static Offset<Flat_Soldier> EndFlat_Soldier(FlatBufferBuilder builder)
        {
            int o = builder.EndObject();
            return new Offset<Flat_Soldier>(o);
        }
    };


}
