using System;
using System.Collections;
using System.Windows.Forms;
using CyvoLix;

namespace EP
{
	public class ImageListMan : IImageListMan
	{
		public ImageList ImgList = null;
		protected ArrayList Map = new ArrayList();
		public ImageListMan()
		{
		}
		/// <summary>
		/// True until an image list is set: performers are then shown with the standard icons.
		/// </summary>
		public bool UseDefaultIcon
		{
			get { return ImgList == null; }
		}
		/// <summary>
		/// The standard icons come first in the image list, in the order of enumProjectIcons.
		/// </summary>
		public int StandardImage(enumProjectIcons ico)
		{
			return (int)ico;
		}
		/// <summary>
		/// The library item whose performers the list shows, if any.
		/// </summary>
		public LibItemData LibItem = null;
		public LibItemData GetLibItem()
		{
			return LibItem;
		}
		/// <summary>
		/// One image index per StaticTypeName; ImgList must be set before an unseen type arrives.
		/// </summary>
		public int GetImageIndex(IPerformer p)
		{
			ImageIndexMap map;

			Int32 n = Map.Count;
			for(int i=0; i<n; ++i)
			{
				map = Map[i] as ImageIndexMap;
				if(map == null)
					continue;
				if (map.PerformerType == p.StaticTypeName)
				{//alreay exists
					return map.ImageIndex;
				}
			}

			// White pixels of the icon become transparent.
			Int32 nNewIndex = ImgList.Images.Add(p.ImageIcon, System.Drawing.Color.White);

			map = new ImageIndexMap(p.StaticTypeName, nNewIndex);
			Map.Add(map);
			return nNewIndex;
		}
	}
}
