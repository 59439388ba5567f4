using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;

namespace CyvoLix
{
	/// <summary>
	/// A copy of performers kept as bytes, as the clipboard and library items hold them: each
	/// performer in turn and, after a container control, the number of its child performers and
	/// those children, as pages are saved. RecreatePerformers makes new objects from the bytes.
	/// </summary>
	[Serializable]
	public class PerformerSaver
	{
		private byte[] data = null;
		private int count = 0;
		[NonSerialized]
		private IPerformer[] performers = null;

		public PerformerSaver(IPerformer[] objs)
		{
			List<IPerformer> lst = new List<IPerformer>();
			if (objs != null)
			{
				foreach (IPerformer p in objs)
				{
					if (p != null)
						lst.Add(p);
				}
			}
			IFormatter formatter = new BinaryFormatter();
			MemoryStream stream = new MemoryStream();
			foreach (IPerformer p in lst)
				save(p, formatter, stream);
			data = stream.ToArray();
			count = lst.Count;
			performers = lst.ToArray();
		}
		public int Count
		{
			get { return count; }
		}
		private static bool isContainer(Control c)
		{
			IEPUIDesigner d = c as IEPUIDesigner;
			return d != null && d.IsContainer;
		}
		private static void save(IPerformer p, IFormatter formatter, Stream stream)
		{
			formatter.Serialize(stream, p);
			Control c = p as Control;
			if (c != null && isContainer(c))
			{
				List<IPerformer> subs = new List<IPerformer>();
				foreach (Control s in c.Controls)
				{
					if (s is IPerformer)
						subs.Add((IPerformer)s);
				}
				formatter.Serialize(stream, subs.Count);
				foreach (IPerformer s in subs)
					save(s, formatter, stream);
			}
		}
		private static IPerformer load(IFormatter formatter, Stream stream)
		{
			IPerformer p = (IPerformer)formatter.Deserialize(stream);
			Control c = p as Control;
			if (c != null && isContainer(c))
			{
				int n = (int)formatter.Deserialize(stream);
				for (int i = 0; i < n; i++)
				{
					Control s = load(formatter, stream) as Control;
					if (s != null)
						c.Controls.Add(s);
				}
			}
			return p;
		}
		/// <summary>
		/// Makes new performers from the saved bytes, so each paste gives objects of its own.
		/// </summary>
		public void RecreatePerformers()
		{
			IPerformer[] ps = new IPerformer[count];
			if (data != null && count > 0)
			{
				IFormatter formatter = new BinaryFormatter();
				MemoryStream stream = new MemoryStream(data);
				for (int i = 0; i < count; i++)
					ps[i] = load(formatter, stream);
			}
			performers = ps;
		}
		public IPerformer[] GetPerformers()
		{
			if (performers == null)
				RecreatePerformers();
			return performers;
		}
	}
}
