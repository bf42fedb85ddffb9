// Stands in for UnityScript.Lang.Array, the UnityScript runtime's growable JS-style list of objects.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityScript.Lang
{
	public class Array : IList
	{
		private readonly List<object> items = new List<object>();

		public Array()
		{
		}

		public Array(int length)
		{
			items.AddRange(new object[length]);
		}

		public Array(IEnumerable collection)
		{
			foreach (object item in collection) items.Add(item);
		}

		public Array(params object[] values)
		{
			items.AddRange(values);
		}

		/// <summary>
		/// The length here can only be read, while UnityScript's own Array also lets code set it to
		/// grow or cut the list.
		/// </summary>
		public int length
		{
			get { return items.Count; }
		}

		public int Count
		{
			get { return items.Count; }
		}

		public object this[int index]
		{
			get { return items[index]; }
			set { items[index] = value; }
		}

		public int Add(object value)
		{
			items.Add(value);
			return items.Count - 1;
		}

		public int Push(object value)
		{
			items.Add(value);
			return items.Count;
		}

		public object Shift()
		{
			if (items.Count == 0) return null;
			object first = items[0];
			items.RemoveAt(0);
			return first;
		}

		public int Unshift(params object[] values)
		{
			items.InsertRange(0, values);
			return items.Count;
		}

		public void RemoveAt(int index)
		{
			items.RemoveAt(index);
		}

		public void Remove(object value)
		{
			items.Remove(value);
		}

		public void Clear()
		{
			items.Clear();
		}

		public bool Contains(object value)
		{
			return items.Contains(value);
		}

		public int IndexOf(object value)
		{
			return items.IndexOf(value);
		}

		public void Insert(int index, object value)
		{
			items.Insert(index, value);
		}

		// A new Array holding this one's items followed by the items of each collection.
		public Array Concat(ICollection value, params ICollection[] more)
		{
			Array result = new Array((IEnumerable)items);
			result.items.AddRange(new Array(value).items);
			foreach (ICollection collection in more) result.items.AddRange(new Array(collection).items);
			return result;
		}

		// A typed .NET array (Transform[], int[], ...) holding the items; a null item becomes the type's default.
		public System.Array ToBuiltin(Type type)
		{
			System.Array result = System.Array.CreateInstance(type, items.Count);
			for (int i = 0; i < items.Count; i++) result.SetValue(items[i], i);
			return result;
		}

		public IEnumerator GetEnumerator()
		{
			return items.GetEnumerator();
		}

		bool IList.IsFixedSize { get { return false; } }
		bool IList.IsReadOnly { get { return false; } }
		bool ICollection.IsSynchronized { get { return false; } }
		object ICollection.SyncRoot { get { return this; } }
		void ICollection.CopyTo(System.Array array, int index) { ((ICollection)items).CopyTo(array, index); }
	}
}
