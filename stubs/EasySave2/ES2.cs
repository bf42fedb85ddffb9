// Stand-in for Easy Save 2 (ES2): tagged and sequential saves in files under Application.persistentDataPath.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

// File format (binary, little-endian, via BinaryWriter): Int32 entry count, then per entry:
// bool hasTag, [string tag], string typeName ("Int32", "Vector3", "Transform", "Int32[]", ...), Int32 length, payload bytes.
// Sequential writes are untagged entries in write order; tagged writes carry their tag.
internal class ES2Entry
{
	public string tag;
	public string type;
	public byte[] data;
}

internal static class ES2File
{
	public static string FullPath(string file)
	{
		return Path.Combine(Application.persistentDataPath, file);
	}

	// Splits "file.txt?tag=x" into the file and the tag (null when there is none).
	public static string Split(string path, out string tag)
	{
		// Only the ?tag= parameter is understood. Other Easy Save 2 path parameters, such as
		// encrypt or password, are not recognised, so any text after "?tag=" becomes part of the
		// tag.
		int i = path.IndexOf("?tag=", StringComparison.Ordinal);
		tag = i < 0 ? null : path.Substring(i + 5);
		return i < 0 ? path : path.Substring(0, i);
	}

	public static List<ES2Entry> Read(string file)
	{
		List<ES2Entry> entries = new List<ES2Entry>();
		string full = FullPath(file);
		if (!File.Exists(full)) return entries;
		using (BinaryReader r = new BinaryReader(File.OpenRead(full)))
		{
			int count = r.ReadInt32();
			for (int i = 0; i < count; i++)
			{
				ES2Entry e = new ES2Entry();
				if (r.ReadBoolean()) e.tag = r.ReadString();
				e.type = r.ReadString();
				e.data = r.ReadBytes(r.ReadInt32());
				entries.Add(e);
			}
		}
		return entries;
	}

	/// <summary>
	/// This writes the file layout described above, not the format Easy Save 2 uses.
	/// </summary>
	public static void Write(string file, List<ES2Entry> entries)
	{
		string full = FullPath(file);
		Directory.CreateDirectory(Path.GetDirectoryName(full));
		using (BinaryWriter w = new BinaryWriter(File.Create(full)))
		{
			w.Write(entries.Count);
			foreach (ES2Entry e in entries)
			{
				w.Write(e.tag != null);
				if (e.tag != null) w.Write(e.tag);
				w.Write(e.type);
				w.Write(e.data.Length);
				w.Write(e.data);
			}
		}
	}

	// Puts each entry into the list, replacing an entry with the same tag.
	public static void Merge(List<ES2Entry> into, List<ES2Entry> entries)
	{
		foreach (ES2Entry e in entries)
		{
			int i = e.tag == null ? -1 : into.FindIndex(x => x.tag == e.tag);
			if (i >= 0) into[i] = e;
			else into.Add(e);
		}
	}

	public static ES2Entry Find(List<ES2Entry> entries, string file, string tag)
	{
		ES2Entry e = tag == null ? (entries.Count > 0 ? entries[0] : null) : entries.Find(x => x.tag == tag);
		if (e == null) throw new InvalidOperationException("ES2: no data with tag '" + tag + "' in " + file);
		return e;
	}

	public static ES2Entry Encode<T>(T value, string tag)
	{
		MemoryStream m = new MemoryStream();
		using (BinaryWriter w = new BinaryWriter(m)) WriteValue(w, value, typeof(T));
		return new ES2Entry { tag = tag, type = typeof(T).Name, data = m.ToArray() };
	}

	public static ES2Entry EncodeArray<T>(T[] values, string tag)
	{
		MemoryStream m = new MemoryStream();
		using (BinaryWriter w = new BinaryWriter(m))
		{
			w.Write(values.Length);
			foreach (T v in values) WriteValue(w, v, typeof(T));
		}
		return new ES2Entry { tag = tag, type = typeof(T).Name + "[]", data = m.ToArray() };
	}

	public static T Decode<T>(ES2Entry e, Transform target)
	{
		Check(e, typeof(T).Name);
		using (BinaryReader r = new BinaryReader(new MemoryStream(e.data))) return (T)ReadValue(r, typeof(T), target);
	}

	public static T[] DecodeArray<T>(ES2Entry e)
	{
		Check(e, typeof(T).Name + "[]");
		using (BinaryReader r = new BinaryReader(new MemoryStream(e.data)))
		{
			T[] values = new T[r.ReadInt32()];
			for (int i = 0; i < values.Length; i++) values[i] = (T)ReadValue(r, typeof(T), null);
			return values;
		}
	}

	static void Check(ES2Entry e, string type)
	{
		if (e.type != type) throw new InvalidOperationException("ES2: expected " + type + " but found " + e.type + (e.tag != null ? " (tag " + e.tag + ")" : ""));
	}

	/// <summary>
	/// Only int, float, bool, string, Vector2, Vector3, Quaternion and Transform are handled, and
	/// anything else throws NotSupportedException. Easy Save 2 itself also saves other types, such
	/// as Color and lists.
	/// </summary>
	static void WriteValue(BinaryWriter w, object v, Type t)
	{
		if (t == typeof(int)) w.Write((int)v);
		else if (t == typeof(float)) w.Write((float)v);
		else if (t == typeof(bool)) w.Write((bool)v);
		else if (t == typeof(string)) w.Write((string)v);
		else if (t == typeof(Vector2)) { Vector2 a = (Vector2)v; w.Write(a.x); w.Write(a.y); }
		else if (t == typeof(Vector3)) WriteVector3(w, (Vector3)v);
		else if (t == typeof(Quaternion)) WriteQuaternion(w, (Quaternion)v);
		else if (t == typeof(Transform))
		{
			Transform a = (Transform)v;
			WriteVector3(w, a.position);
			WriteQuaternion(w, a.rotation);
			WriteVector3(w, a.localScale);
		}
		else throw new NotSupportedException("ES2: cannot save " + t.Name);
	}

	static object ReadValue(BinaryReader r, Type t, Transform target)
	{
		if (t == typeof(int)) return r.ReadInt32();
		if (t == typeof(float)) return r.ReadSingle();
		if (t == typeof(bool)) return r.ReadBoolean();
		if (t == typeof(string)) return r.ReadString();
		if (t == typeof(Vector2)) return new Vector2(r.ReadSingle(), r.ReadSingle());
		if (t == typeof(Vector3)) return ReadVector3(r);
		if (t == typeof(Quaternion)) return ReadQuaternion(r);
		if (t == typeof(Transform))
		{
			// Without a target the values go onto a new object, as the library does.
			if (target == null) target = new GameObject("New Game Object").transform;
			target.position = ReadVector3(r);
			target.rotation = ReadQuaternion(r);
			target.localScale = ReadVector3(r);
			return target;
		}
		throw new NotSupportedException("ES2: cannot load " + t.Name);
	}

	static void WriteVector3(BinaryWriter w, Vector3 a) { w.Write(a.x); w.Write(a.y); w.Write(a.z); }

	static void WriteQuaternion(BinaryWriter w, Quaternion a) { w.Write(a.x); w.Write(a.y); w.Write(a.z); w.Write(a.w); }

	static Vector3 ReadVector3(BinaryReader r) { return new Vector3(r.ReadSingle(), r.ReadSingle(), r.ReadSingle()); }

	static Quaternion ReadQuaternion(BinaryReader r) { return new Quaternion(r.ReadSingle(), r.ReadSingle(), r.ReadSingle(), r.ReadSingle()); }
}

public class ES2
{
	// Saves one value under the path's tag, keeping the file's other tags.
	public static void Save<T>(T value, string path)
	{
		SaveEntry(path, tag => ES2File.Encode(value, tag));
	}

	public static void Save<T>(T[] value, string path)
	{
		SaveEntry(path, tag => ES2File.EncodeArray(value, tag));
	}

	static void SaveEntry(string path, Func<string, ES2Entry> encode)
	{
		string tag;
		string file = ES2File.Split(path, out tag);
		List<ES2Entry> entries = tag == null ? new List<ES2Entry>() : ES2File.Read(file);
		ES2File.Merge(entries, new List<ES2Entry> { encode(tag) });
		ES2File.Write(file, entries);
	}

	public static T Load<T>(string path)
	{
		return Load<T>(path, default(T));
	}

	// Loads into the given Transform (the value when T is not a Transform).
	public static T Load<T>(string path, T target)
	{
		string tag;
		string file = ES2File.Split(path, out tag);
		return ES2File.Decode<T>(ES2File.Find(ES2File.Read(file), file, tag), (object)target as Transform);
	}

	public static T[] LoadArray<T>(string path)
	{
		string tag;
		string file = ES2File.Split(path, out tag);
		return ES2File.DecodeArray<T>(ES2File.Find(ES2File.Read(file), file, tag));
	}

	// True when the file exists, and for "file?tag=x" when it holds that tag.
	public static bool Exists(string path)
	{
		string tag;
		string file = ES2File.Split(path, out tag);
		if (!File.Exists(ES2File.FullPath(file))) return false;
		return tag == null || ES2File.Read(file).Exists(x => x.tag == tag);
	}

	public static byte[] LoadRaw(string path)
	{
		return File.ReadAllBytes(ES2File.FullPath(path));
	}

	public static void SaveRaw(byte[] bytes, string path)
	{
		string full = ES2File.FullPath(path);
		Directory.CreateDirectory(Path.GetDirectoryName(full));
		File.WriteAllBytes(full, bytes);
	}
}

public class ES2Writer : IDisposable
{
	readonly string file;
	readonly List<ES2Entry> entries = new List<ES2Entry>();

	ES2Writer(string file) { this.file = file; }

	public static ES2Writer Create(string path)
	{
		return new ES2Writer(path);
	}

	public void Write<T>(T value) { entries.Add(ES2File.Encode(value, null)); }

	public void Write<T>(T[] value) { entries.Add(ES2File.EncodeArray(value, null)); }

	public void Write<T>(T value, string tag) { entries.Add(ES2File.Encode(value, tag)); }

	public void Write<T>(T[] value, string tag) { entries.Add(ES2File.EncodeArray(value, tag)); }

	// Save(false) replaces the file with what was written; Save(true) merges the written tags into it.
	public void Save(bool checkForOverwrite)
	{
		List<ES2Entry> all = checkForOverwrite ? ES2File.Read(file) : new List<ES2Entry>();
		ES2File.Merge(all, entries);
		ES2File.Write(file, all);
	}

	public void Dispose() { }
}

public class ES2Reader : IDisposable
{
	readonly string file;
	readonly List<ES2Entry> entries;
	int next;

	ES2Reader(string file)
	{
		this.file = file;
		entries = ES2File.Read(file);
	}

	public static ES2Reader Create(string path)
	{
		return new ES2Reader(path);
	}

	// The next sequential (untagged) record: the tags saved beside them are read by tag.
	ES2Entry Next()
	{
		while (next < entries.Count && entries[next].tag != null) next++;
		if (next >= entries.Count) throw new EndOfStreamException("ES2: no more data in " + file);
		return entries[next++];
	}

	public T Read<T>() { return ES2File.Decode<T>(Next(), null); }

	// Reads the next Transform into the target.
	public T Read<T>(Transform target) { return ES2File.Decode<T>(Next(), target); }

	public T Read<T>(string tag) { return ES2File.Decode<T>(ES2File.Find(entries, file, tag), null); }

	public T[] ReadArray<T>() { return ES2File.DecodeArray<T>(Next()); }

	public T[] ReadArray<T>(string tag) { return ES2File.DecodeArray<T>(ES2File.Find(entries, file, tag)); }

	public void Dispose() { }
}
