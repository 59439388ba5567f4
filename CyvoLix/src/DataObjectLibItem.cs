using System;

namespace CyvoLix
{
	/// <summary>
	/// The data of a drag of a library item, under the format "EPLibItem".
	/// </summary>
	public class DataObjectLibItem
	{
		public const string FORMAT = "EPLibItem";
		private LibItemData item;

		public DataObjectLibItem(LibItemData data)
		{
			item = data;
		}
		/// <summary>
		/// The dragged item; with bRecreate its performers are made anew from their saved bytes.
		/// </summary>
		public LibItemData GetPerformer(bool bRecreate)
		{
			if (bRecreate && item != null && item.Performers != null)
				item.Performers.RecreatePerformers();
			return item;
		}
	}
}
