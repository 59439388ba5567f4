using System;
using System.Drawing;

namespace CyvoLix
{
	/// <summary>
	/// A performer type of the toolbox: where it is (the indexes of its assembly and of the type in
	/// it, as PerformerFactory.MakeObject takes them) and how the toolbox shows it. It is also the
	/// data of a toolbox drag, under the format CONTROLTYPE.
	/// </summary>
	[Serializable]
	public class clsControlType
	{
		public const string CONTROLTYPE = "CyvoLix.clsControlType";

		public int AssemblyIndex = 0;
		public int ControlType = 0;
		public Type PerformerType = null;
		public string Name = "";
		public string Category = "";
		public string Description = "";
		public bool IsControl = false;
		[NonSerialized]
		public Image Icon = null;

		public clsControlType(int nAssembly, int nType, Type tp)
		{
			AssemblyIndex = nAssembly;
			ControlType = nType;
			PerformerType = tp;
			Name = tp.Name;
			IsControl = typeof(System.Windows.Forms.Control).IsAssignableFrom(tp);
			ReadInfo();
		}
		/// <summary>
		/// Reads the name, category, description and icon from a sample instance; a type whose
		/// instance cannot be made keeps its class name.
		/// </summary>
		private void ReadInfo()
		{
			object o = null;
			try
			{
				o = Activator.CreateInstance(PerformerType);
				Iepid id = o as Iepid;
				if (id != null)
				{
					if (!string.IsNullOrEmpty(id.StaticTypeName))
						Name = id.StaticTypeName;
					Category = id.StaticCategory;
					Description = id.StaticDescription;
					Icon = id.ImageIcon;
				}
			}
			catch
			{
			}
			finally
			{
				IDisposable d = o as IDisposable;
				if (d != null)
				{
					try
					{
						d.Dispose();
					}
					catch
					{
					}
				}
			}
			if (Category == null)
				Category = "";
			if (Description == null)
				Description = "";
		}
		public override string ToString()
		{
			return Name;
		}
	}
}
