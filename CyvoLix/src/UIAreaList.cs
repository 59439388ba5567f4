using System;
using System.Collections;

namespace CyvoLix
{
	/// <summary>
	/// Areas of a page that performers without a window of their own registered to get the mouse
	/// input falling inside them. A later area lies over earlier ones.
	/// </summary>
	public class UIAreaList
	{
		private ArrayList items = new ArrayList();

		public int Count
		{
			get { return items.Count; }
		}
		/// <summary>
		/// Adds the area, replacing an area with the same ID.
		/// </summary>
		public void AddUIArea(UIArea obj)
		{
			if (obj == null)
				return;
			DelUIAreaByID(obj.ID);
			items.Add(obj);
		}
		public void DelUIAreaByID(int nID)
		{
			for (int i = items.Count - 1; i >= 0; i--)
			{
				if (((UIArea)items[i]).ID == nID)
					items.RemoveAt(i);
			}
		}
		public UIArea GetUIAreaByPoint(int x, int y)
		{
			for (int i = items.Count - 1; i >= 0; i--)
			{
				UIArea a = (UIArea)items[i];
				if (a.rc.Contains(x, y))
					return a;
			}
			return null;
		}
	}
}
