// Table file generator: turns the readable rows of tools/GameData/tables/X.txt into the two files that
// CExcelData_X loads through Resources.Load: Resources/Data/gamedata_X.bytes and text_X.bytes.
//
// tables/X.txt: "[SHEET]" opens a sheet (in the order the loader's Create reads them); the next line
// names its fields, tab-separated, as NAME:type (u8, u16, u32, f32, text); every following line is one
// record, tab-separated cells in that order (an empty or missing cell is 0 or ""). Lines starting
// with '#' are comments.
//
// gamedata_X: u16 sheet count; (count + 1) u24 offsets of the sheets after that header; each sheet is
// a u32 record count, a u16 record size and the records, fields packed little-endian with no
// alignment (a text field is the u16 index of its string in text_X); last come the 4-byte MAC of every
// byte before it, made with the 4-byte key that ends the file.
// text_X: u32 string count; (count + 1) u24 file offsets; then UTF-16LE text starting with a BOM, each
// string ended by "\r\n".
//
// spawn/NAME.txt gives Resources/Data/MapToolFileBinFile/NAME.bytes, the spawn file SpawnDataManager
// reads with a BinaryReader: int32 0; int32 hero count, each hero int32 id, int32 group and nine
// strings (position, rotation, scale); int32 NPC count, each NPC int32 id, group, NPC code, free
// activity radius, AI group and the nine strings. Lines "hero\t..." and "npc\t..." give them in order.
using System.Globalization;
using System.Text;
using MemFunction;

string root = args.Length > 0 ? args[0] : ".";
string tables = Path.Combine(root, "tools/GameData/tables");
string output = Path.Combine(root, "Resources/Data");
Directory.CreateDirectory(output);

foreach (string file in Directory.GetFiles(tables, "*.txt").OrderBy(f => f, StringComparer.Ordinal))
{
	string name = Path.GetFileNameWithoutExtension(file);
	var texts = new List<string>();
	var textIndex = new Dictionary<string, int>();
	var sheets = new List<byte[]>();
	int records = 0;

	string[] fields = null;
	MemoryStream sheet = null;
	int count = 0, size = 0;
	void EndSheet()
	{
		if (sheet == null) return;
		var s = new MemoryStream();
		s.Write(BitConverter.GetBytes((uint)count));
		s.Write(BitConverter.GetBytes((ushort)size));
		sheet.WriteTo(s);
		sheets.Add(s.ToArray());
		records += count;
	}

	int lineNo = 0;
	foreach (string raw in File.ReadAllLines(file, Encoding.UTF8))
	{
		lineNo++;
		string line = raw.TrimEnd('\r');
		if (line.Trim().Length == 0 || line.StartsWith('#')) continue;
		if (line.StartsWith('['))
		{
			EndSheet();
			sheet = new MemoryStream();
			fields = null;
			count = 0;
			continue;
		}
		if (fields == null)
		{
			fields = line.Split('\t').Select(f => f.Split(':')[1]).ToArray();
			size = fields.Sum(t => t switch { "u8" => 1, "u16" or "text" => 2, "u32" or "f32" => 4, _ => throw new InvalidDataException($"{file}:{lineNo}: type {t}") });
			continue;
		}
		string[] cells = line.Split('\t');
		if (cells.Length > fields.Length) throw new InvalidDataException($"{file}:{lineNo}: {cells.Length} cells for {fields.Length} fields");
		for (int i = 0; i < fields.Length; i++)
		{
			string cell = i < cells.Length ? cells[i] : "";
			string number = cell.Trim().Length == 0 ? "0" : cell.Trim();
			switch (fields[i])
			{
				case "u8": sheet.WriteByte((byte)long.Parse(number, CultureInfo.InvariantCulture)); break;
				case "u16": sheet.Write(BitConverter.GetBytes((ushort)long.Parse(number, CultureInfo.InvariantCulture))); break;
				case "u32": sheet.Write(BitConverter.GetBytes((uint)long.Parse(number, CultureInfo.InvariantCulture))); break;
				case "f32": sheet.Write(BitConverter.GetBytes(float.Parse(number, CultureInfo.InvariantCulture))); break;
				case "text":
					if (!textIndex.TryGetValue(cell, out int index))
					{
						index = texts.Count;
						textIndex.Add(cell, index);
						texts.Add(cell);
					}
					sheet.Write(BitConverter.GetBytes((ushort)index));
					break;
			}
		}
		count++;
	}
	EndSheet();

	// gamedata_X
	var data = new MemoryStream();
	data.Write(BitConverter.GetBytes((ushort)sheets.Count));
	int offset = 0;
	foreach (byte[] s in sheets) { WriteUint24(data, offset); offset += s.Length; }
	WriteUint24(data, offset);
	foreach (byte[] s in sheets) data.Write(s);
	byte[] key = BitConverter.GetBytes(Fnv(name));
	byte[] body = data.ToArray();
	data.Write(BitConverter.GetBytes(new CMemFunc().MakeMAC(body, body.Length, key)));
	data.Write(key);
	File.WriteAllBytes(Path.Combine(output, $"gamedata_{name}.bytes"), data.ToArray());

	// text_X
	var text = new MemoryStream();
	text.Write(BitConverter.GetBytes((uint)texts.Count));
	int position = 4 + 3 * (texts.Count + 1);
	var body16 = new MemoryStream();
	body16.Write(new byte[] { 0xFF, 0xFE });
	for (int i = 0; i < texts.Count; i++)
	{
		WriteUint24(text, position + (i == 0 ? 0 : (int)body16.Length));
		body16.Write(Encoding.Unicode.GetBytes(texts[i] + "\r\n"));
	}
	WriteUint24(text, position + (int)body16.Length);
	body16.WriteTo(text);
	File.WriteAllBytes(Path.Combine(output, $"text_{name}.bytes"), text.ToArray());

	Console.WriteLine($"{name}: {sheets.Count} sheet(s), {records} record(s), {texts.Count} string(s)");
}

string spawns = Path.Combine(root, "tools/GameData/spawn");
if (Directory.Exists(spawns))
{
	string spawnOutput = Path.Combine(output, "MapToolFileBinFile");
	Directory.CreateDirectory(spawnOutput);
	foreach (string file in Directory.GetFiles(spawns, "*.txt").OrderBy(f => f, StringComparer.Ordinal))
	{
		var heroes = new List<string[]>();
		var npcs = new List<string[]>();
		foreach (string raw in File.ReadAllLines(file, Encoding.UTF8))
		{
			string[] cells = raw.TrimEnd('\r').Split('\t');
			if (cells[0] == "hero") heroes.Add(cells);
			else if (cells[0] == "npc") npcs.Add(cells);
		}
		var bin = new MemoryStream();
		using (var w = new BinaryWriter(bin, Encoding.UTF8, true))
		{
			w.Write(0);
			w.Write(heroes.Count);
			foreach (string[] h in heroes)
			{
				w.Write(int.Parse(h[1], CultureInfo.InvariantCulture));
				w.Write(int.Parse(h[2], CultureInfo.InvariantCulture));
				for (int i = 3; i < 12; i++) w.Write(float.Parse(h[i], CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture));
			}
			w.Write(npcs.Count);
			foreach (string[] n in npcs)
			{
				for (int i = 1; i < 6; i++) w.Write(int.Parse(n[i], CultureInfo.InvariantCulture));
				for (int i = 6; i < 15; i++) w.Write(float.Parse(n[i], CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture));
			}
		}
		string name = Path.GetFileNameWithoutExtension(file);
		File.WriteAllBytes(Path.Combine(spawnOutput, name + ".bytes"), bin.ToArray());
		Console.WriteLine($"{name}: {heroes.Count} hero spawner(s), {npcs.Count} NPC spawner(s)");
	}
}

static void WriteUint24(Stream s, int value)
{
	s.WriteByte((byte)value);
	s.WriteByte((byte)(value >> 8));
	s.WriteByte((byte)(value >> 16));
}

// A fixed key per table, so that the files come out the same on every run.
static uint Fnv(string s)
{
	uint h = 2166136261u;
	foreach (char c in s) { h ^= c; h *= 16777619u; }
	return h;
}
