using System;
using System.Drawing;

namespace CyvoLix
{
	/// <summary>
	/// An item of the performer library: named performers saved together, which can be dropped on
	/// a page to make copies of them.
	/// </summary>
	[Serializable]
	public class LibItemData
	{
		public string Name = "";
		public string Description = "";
		public PerformerSaver Performers = null;
		[NonSerialized]
		public Image Icon = null;

		public LibItemData()
		{
		}
		public LibItemData(string name, IPerformer[] performers)
		{
			Name = name;
			Performers = new PerformerSaver(performers);
		}
		public override string ToString()
		{
			return Name;
		}
	}
}
