/*
 * Records which image-list index holds the icon for one performer type name.
 */
using System.Windows.Forms;
using CyvoLix;

namespace EP
{
	public class ImageIndexMap
	{
		public string PerformerType = "";
		public int ImageIndex = 0;
		public ImageIndexMap(string tp, int idx)
		{
			PerformerType = tp;
			ImageIndex = idx;
		}
	}
}
