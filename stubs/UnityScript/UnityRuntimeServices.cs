// Stands in for UnityScript.Lang.UnityRuntimeServices, which converted UnityScript for-in loops call.
using System.Collections;

namespace UnityScript.Lang
{
	public static class UnityRuntimeServices
	{
		public static IEnumerator EmptyEnumerator
		{
			get { return new object[0].GetEnumerator(); }
		}

		// Enumerates a list by position (so Update can write the loop variable back), any other sequence as it is, null as empty.
		public static IEnumerator GetEnumerator(object obj)
		{
			if (obj == null) return EmptyEnumerator;
			IList list = obj as IList;
			if (list != null) return new ListEnumerator(list);
			return ((IEnumerable)obj).GetEnumerator();
		}

		// Stores the loop variable back into the list slot the loop is at.
		public static void Update(IEnumerator enumerator, object newValue)
		{
			ListEnumerator listEnumerator = enumerator as ListEnumerator;
			if (listEnumerator != null) listEnumerator.SetCurrent(newValue);
		}

		private class ListEnumerator : IEnumerator
		{
			private readonly IList list;
			private int index = -1;

			public ListEnumerator(IList list)
			{
				this.list = list;
			}

			public object Current
			{
				get { return list[index]; }
			}

			public bool MoveNext()
			{
				index++;
				return index < list.Count;
			}

			public void Reset()
			{
				index = -1;
			}

			public void SetCurrent(object value)
			{
				if (!list.IsReadOnly && index >= 0 && index < list.Count) list[index] = value;
			}
		}
	}
}
