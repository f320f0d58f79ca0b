// Loads one XMLContentShared record from an .xnb through MonoGame's ContentManager and prints it.
//   dotnet run -- --write <file.xnb>   writes a sample MonsterData .xnb
//   dotnet run -- <file.xnb>           loads the file and prints its public properties
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;

if (args.Length == 2 && args[0] == "--write")
{
    WriteSample(args[1]);
    Console.WriteLine($"wrote {args[1]}");
    return 0;
}
if (args.Length != 1)
{
    Console.Error.WriteLine("usage: Example <file.xnb> | --write <file.xnb>");
    return 1;
}
var path = Path.GetFullPath(args[0]);
// Non-graphics content needs no graphics device: an empty service container is enough.
var content = new ContentManager(new GameServiceContainer(), Path.GetDirectoryName(path));
// The reader named in the .xnb picks the record type, so Load<object> serves every record.
var record = content.Load<object>(Path.GetFileNameWithoutExtension(path));
Console.WriteLine(record.GetType().Name);
foreach (var p in record.GetType().GetProperties())
{
    var v = p.GetValue(record);
    Console.WriteLine($"  {p.Name} = {(v is int[] a ? string.Join(", ", a) : v)}");
}
return 0;

// XNB layout: "XNB", platform 'd', version 5, flags 0, Int32 file size, reader list,
// shared-resource count 0, then type id 1 and the fields in the reader's order.
static void WriteSample(string file)
{
    var ms = new MemoryStream();
    var w = new BinaryWriter(ms);
    w.Write("XNBd"u8);
    w.Write((byte)5);
    w.Write((byte)0);
    w.Write(0);
    w.Write7BitEncodedInt(1);
    w.Write("XMLContentShared.MonsterDataContentReader, XMLContentShared");
    w.Write(0);
    w.Write7BitEncodedInt(0);
    w.Write7BitEncodedInt(1);
    w.Write("Slime"); w.Write(1.0); w.Write("ForestBattle"); w.Write("Potion"); w.Write("Tackle");
    foreach (var d in new double[] { 3, 40, 10, 7, 5, 2, 4, 6 }) w.Write(d); // Level..Stam
    w.Seek(6, SeekOrigin.Begin);
    w.Write((int)ms.Length);
    File.WriteAllBytes(file, ms.ToArray());
}
