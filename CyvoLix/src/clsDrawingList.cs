using System;
using System.Collections;
using System.Drawing;

namespace CyvoLix
{
	/// <summary>
	/// The drawings of a page, in drawing order. A rotation in the list turns every drawing after
	/// it. First/Next walk the list with one shared cursor (used by the page's paint).
	/// </summary>
	[Serializable]
	public class clsDrawingList
	{
		private ArrayList items = new ArrayList();
		[NonSerialized]
		private int nCursor = 0;

		public int Count
		{
			get { return items.Count; }
		}
		public clsDrawing this[int index]
		{
			get { return index >= 0 && index < items.Count ? (clsDrawing)items[index] : null; }
		}
		public clsDrawing First
		{
			get
			{
				nCursor = 0;
				return this[0];
			}
		}
		public clsDrawing Next
		{
			get
			{
				nCursor++;
				return this[nCursor];
			}
		}
		/// <summary>
		/// One more than the largest drawing ID in the list (1 for an empty list).
		/// </summary>
		public int GetNewDrawingID()
		{
			int id = 0;
			foreach (clsDrawing d in items)
			{
				if (d.nActID > id)
					id = d.nActID;
			}
			return id + 1;
		}
		public int IndexOf(string name)
		{
			for (int i = 0; i < items.Count; i++)
			{
				if (string.Compare(((clsDrawing)items[i]).name, name, true) == 0)
					return i;
			}
			return -1;
		}
		public clsDrawing GetDrawingByName(string name)
		{
			return this[IndexOf(name)];
		}
		public void AddDrawing(clsDrawing obj)
		{
			if (obj != null)
				items.Add(obj);
		}
		/// <summary>
		/// Replaces the drawing of the same name in its place (so it keeps the rotations before
		/// it), or adds the drawing at the end.
		/// </summary>
		public void AddDrawingByName(clsDrawing obj)
		{
			if (obj == null)
				return;
			int i = IndexOf(obj.name);
			if (i >= 0)
				items[i] = obj;
			else
				items.Add(obj);
		}
		public void Insert(int index, clsDrawing obj)
		{
			if (obj != null)
				items.Insert(Math.Max(0, Math.Min(index, items.Count)), obj);
		}
		public void RemoveAt(int index)
		{
			if (index >= 0 && index < items.Count)
				items.RemoveAt(index);
		}
		public void DeleteDrawingByName(string name)
		{
			int i = IndexOf(name);
			if (i >= 0)
				items.RemoveAt(i);
		}
		public void DeleteDrawingByID(int id)
		{
			for (int i = items.Count - 1; i >= 0; i--)
			{
				if (((clsDrawing)items[i]).nActID == id)
					items.RemoveAt(i);
			}
		}
		public void Clear()
		{
			items.Clear();
		}
		/// <summary>
		/// Applies to g the rotations that come before the named drawing, or all rotations when
		/// there is no drawing of that name (a new one goes at the end), so that drawing it on g
		/// gives what the next paint draws.
		/// </summary>
		public void SetCoordinates(Graphics g, string name)
		{
			int n = IndexOf(name);
			if (n < 0)
				n = items.Count;
			for (int i = 0; i < n; i++)
			{
				clsDrawRotate r = items[i] as clsDrawRotate;
				if (r != null && r.bVisible)
					r.Draw(g);
			}
		}
		public clsDrawingList Clone2()
		{
			clsDrawingList l = new clsDrawingList();
			foreach (clsDrawing d in items)
				l.items.Add(d.Clone2());
			return l;
		}
		public override string ToString()
		{
			return "(" + items.Count.ToString() + " drawings)";
		}
	}
}
