/*
 * Round-trips content records through a hand-built .xnb file and MonoGame's ContentManager, then
 * checks by reflection that each property holds the value written for it. Each Records row pairs a
 * type with property/value pairs, but Load writes only the values, in row order, so a reader
 * passes only if it consumes them in that same order. The clone tests reuse Load or a hand-made
 * record and require the clone to be a new object with equal scalar fields and the very same array
 * instances.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using XMLContentShared;
using Xunit;

namespace XMLContentShared.Tests;

public class ContentReaderTests
{
    // Each row: record type, then property/value pairs in the order its reader reads them.
    // Values are distinct, so a reader that reads fields in the wrong order fails.
    public static TheoryData<Type, object[]> Records => new()
    {
        { typeof(MonsterData), new object[] { "MonsterName", "Slime", "Animated", 1.0, "BattleMap", "Forest",
            "DropData", "Potion", "AttackData", "Tackle", "Level", 3.0, "MaxHP", 40.0, "MaxMP", 10.0,
            "Str", 7.0, "Def", 5.0, "MATK", 2.0, "Speed", 4.0, "Stam", 6.0 } },
        { typeof(MoveData), new object[] { "MoveName", "Slash", "MoveAnimation", "slashAnim",
            "MoveEffect", "bleed", "MoveSound", "slash.wav" } },
        { typeof(AnimationData), new object[] { "Name", "walk", "NumFrames", 8.0 } },
        { typeof(EventData), new object[] { "EventIndex", 12.0, "CommandList", "say:hi;give:1", "Repeatable", 1.0 } },
        { typeof(SkillData), new object[] { "Name", "Fire", "Type", "magic", "Desc", "burns", "BattleOnly", "yes",
            "Offensive", "no", "Cost", 5.0, "LevelReq", 2.0, "AffectedStats", new[] { 1, -2, 300000 } } },
        { typeof(ItemData), new object[] { "ItemName", "Sword", "ItemDesc", "sharp", "ItemType", "weapon",
            "EquipType", "hand", "ItemCost", 99.5, "ItemStats", new[] { 4, 0, 1 } } },
        { typeof(ItemData), new object[] { "ItemName", "Key", "ItemDesc", "opens", "ItemType", "key",
            "EquipType", "none", "ItemCost", 0.5, "ItemStats", null } },
        { typeof(MapData), MapFields },
    };

    /// <summary>
    /// Shared by the theory row and the MapData clone test; the empty PortalLayer array checks that
    /// a zero-length array still round-trips.
    /// </summary>
    static object[] MapFields => new object[] { "MapName", "Town", "BaseLayer", new[] { 1, 2, 3, 4 },
        "LayerArray", new[] { 5, 6 }, "PortalLayer", new int[0], "AllowScrolling", 1.0,
        "NextMap", new Vector4(1, 2, 3, 4), "StartLeft", new Vector2(10, 11), "StartRight", new Vector2(20, 21),
        "StartTop", new Vector2(30, 31), "StartBottom", new Vector2(40, 41), "StartPortal", new Vector2(50, 51),
        "TileSet", "tiles", "MapMusic", "town.ogg", "BattleMap", "grass", "SpriteName", "guard",
        "SpriteDirection", "left", "SpritePosition", new[] { 7, 8 }, "SpriteRandWalk", new[] { 0, 1, 0 },
        "SpriteDialogue", "Halt!", "SpriteEvent", new[] { 9 } };

    [Theory, MemberData(nameof(Records))]
    public void ReaderPutsEachFieldWhereItBelongs(Type type, object[] fields)
    {
        var record = Load(type, fields);
        Assert.IsType(type, record);
        // Steps by two: the even index is a property name and the odd index its expected value;
        // xUnit compares int[] element by element and a null ItemStats expects a null property.
        for (int i = 0; i < fields.Length; i += 2)
            Assert.Equal(fields[i + 1], type.GetProperty((string)fields[i])!.GetValue(record));
    }

    [Fact]
    public void MapDataCloneIsShallowCopyOfEveryField()
    {
        var map = (MapData)Load(typeof(MapData), MapFields);
        AssertCopied(map, map.Clone());
    }

    [Fact]
    public void EventDataCloneCopiesEveryField()
    {
        var ev = new EventData { EventIndex = 3, CommandList = "warp:2", Repeatable = 1 };
        AssertCopied(ev, ev.Clone());
    }

    // Every public property equal; arrays are the same instances (shallow copy).
    static void AssertCopied(object source, object clone)
    {
        // A Clone that returned this would otherwise pass every field check below.
        Assert.NotSame(source, clone);
        foreach (var p in source.GetType().GetProperties())
        {
            var v = p.GetValue(source);
            // Arrays need reference identity, because Equal would also accept a deep copy with
            // equal elements.
            if (v is Array) Assert.Same(v, p.GetValue(clone));
            else Assert.Equal(v, p.GetValue(clone));
        }
    }

    // Writes an .xnb holding one record (reader list: the record's reader, MonoGame's Int32[]
    // reader and Int32 reader) and loads it back through ContentManager.Load<T>.
    static object Load(Type type, object[] fields)
    {
        // The stream is kept in memory so the size field can be patched once all content is
        // written.
        var ms = new MemoryStream();
        var w = new BinaryWriter(ms);
        w.Write("XNBd"u8);                 // magic + platform 'd' (DesktopGL)
        w.Write((byte)5); w.Write((byte)0); // version 5, flags 0 (uncompressed)
        w.Write(0);                         // total file size, patched below
        // Reader order fixes the type ids: 1 for the record's reader, 2 for Int32[] and 3 for
        // Int32, with 0 kept for null.
        string[] readers = { $"XMLContentShared.{type.Name}ContentReader, XMLContentShared",
            "Microsoft.Xna.Framework.Content.ArrayReader`1[[System.Int32, mscorlib]]",
            "Microsoft.Xna.Framework.Content.Int32Reader" };
        w.Write7BitEncodedInt(readers.Length);
        // Each reader name is followed by a 32-bit reader version of 0.
        foreach (var r in readers) { w.Write(r); w.Write(0); }
        w.Write7BitEncodedInt(0);           // shared resources
        w.Write7BitEncodedInt(1);           // type id of the record's reader
        // Starts at index 1 to skip the property names, which never reach the file; the reader
        // sees only positional values.
        for (int i = 1; i < fields.Length; i += 2)
            switch (fields[i])
            {
                // Length-prefixed with a 7-bit count, the form BinaryReader.ReadString expects.
                case string s: w.Write(s); break;
                case double d: w.Write(d); break;
                // Vector components are floats, so each is written as four bytes.
                case Vector2 v: w.Write(v.X); w.Write(v.Y); break;
                case Vector4 v: w.Write(v.X); w.Write(v.Y); w.Write(v.Z); w.Write(v.W); break;
                case null: w.Write7BitEncodedInt(0); break; // null object
                case int[] a: // ArrayReader<int>: type id, count, raw elements (value type: no per-element id)
                    w.Write7BitEncodedInt(2); w.Write(a.Length);
                    foreach (var x in a) w.Write(x);
                    break;
            }
        // Offset 6 is 4 magic bytes plus the version byte and the flags byte, where the size field
        // begins.
        w.Seek(6, SeekOrigin.Begin);
        w.Write((int)ms.Length);
        // A fresh temp directory serves as the ContentManager root and is removed in the finally
        // block even when loading throws.
        var dir = Directory.CreateTempSubdirectory("xnbtest").FullName;
        try
        {
            File.WriteAllBytes(Path.Combine(dir, "asset.xnb"), ms.ToArray());
            var content = new ContentManager(new GameServiceContainer(), dir);
            // The record type is known only at run time, so Load<T> is called by reflection; the
            // inner exception is rethrown so a failing reader reports its own error.
            try { return typeof(ContentManager).GetMethod("Load")!.MakeGenericMethod(type).Invoke(content, new object[] { "asset" })!; }
            catch (System.Reflection.TargetInvocationException e) { throw e.InnerException!; }
        }
        finally { Directory.Delete(dir, true); }
    }
}
