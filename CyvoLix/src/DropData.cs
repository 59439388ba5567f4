using System;
using System.Collections;

namespace CyvoLix
{
	/// <summary>
	/// The kind of data a drop delivered.
	/// </summary>
	[Serializable]
	public class DropType
	{
		public enumDroptype droptype = enumDroptype.NONE;

		public override string ToString()
		{
			return droptype.ToString();
		}
	}

	/// <summary>
	/// Data dragged over or dropped onto a performer: the kind and the data itself (a string[]
	/// of paths for files and folders, the IPerformer for a performer).
	/// </summary>
	[Serializable]
	public class DropData
	{
		public DropType dropType = null;
		public object data = null;

		public override string ToString()
		{
			string[] fs = data as string[];
			if (fs != null)
				return string.Join(";", fs);
			return clsProperty.ToString(data);
		}
	}

	/// <summary>
	/// The kinds of data a performer accepts in a drop.
	/// </summary>
	[Serializable]
	public class DropTypes : ICloneable
	{
		ArrayList list = new ArrayList();

		public int Count
		{
			get { return list.Count; }
		}
		public enumDroptype this[int index]
		{
			get { return (enumDroptype)list[index]; }
		}
		public bool Contains(enumDroptype t)
		{
			return list.Contains(t);
		}
		/// <summary>
		/// Adds the kind unless it is there already (or is NONE).
		/// </summary>
		public void Add(enumDroptype t)
		{
			if (t != enumDroptype.NONE && !list.Contains(t))
				list.Add(t);
		}
		public void Remove(enumDroptype t)
		{
			list.Remove(t);
		}
		public void Clear()
		{
			list.Clear();
		}

		public object Clone()
		{
			DropTypes d = new DropTypes();
			d.list = (ArrayList)list.Clone();
			return d;
		}

		public override string ToString()
		{
			string[] s = new string[list.Count];
			for (int i = 0; i < s.Length; i++)
				s[i] = list[i].ToString();
			return string.Join(",", s);
		}
	}
}
