using System.Collections.Generic;
using CyvoLix;

namespace EP
{
	/// <summary>
	/// The application itself on the map: the performers that belong to the whole application
	/// rather than to one page.
	/// </summary>
	public class clsApp
	{
		private List<IPerformer> children = new List<IPerformer>();

		public int ControlCount
		{
			get { return children.Count; }
		}
		public IPerformer GetChild(int index)
		{
			return children[index];
		}
	}
}
