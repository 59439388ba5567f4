using System;
using System.Runtime.Serialization;
using System.Windows.Forms;

namespace CyvoLix
{
	/// <summary>
	/// The page itself in a saved page (EPForm.CopyToMem writes it first, then the performers):
	/// its names, property values and the tasks of its events, per-key KeyPress events included.
	/// A page is a Form and cannot be serialized as it is, so LoadPage makes a new one from this.
	/// </summary>
	[Serializable]
	public class clsPageLoader : ISerializable
	{
		[NonSerialized]
		private EPForm page = null;
		[NonSerialized]
		private SerializationInfo info = null;
		[NonSerialized]
		private StreamingContext context;

		public clsPageLoader()
		{
		}
		protected clsPageLoader(SerializationInfo info0, StreamingContext context0)
		{
			// read in LoadPage, when every object of the stream is complete
			info = info0;
			context = context0;
		}
		public void SetPage(EPForm frm)
		{
			page = frm;
		}
		public void GetObjectData(SerializationInfo si, StreamingContext ctx)
		{
			new clsPerformerSerializer(page).Save(si, ctx);
			si.AddValue("Name", ((Iepid)page).InstanceName);
			si.AddValue("Template", page.PageTemplateName);
			si.AddValue("TemplateID", page.PageTemplateID);
			si.AddValue("PrjID", page.PrjID);
			KeyEvents keys = keyEvents(page);
			Keys[] ks = keys == null ? new Keys[0] : keys.KeysInUse;
			si.AddValue("KeyCount", ks.Length);
			for (int i = 0; i < ks.Length; i++)
			{
				si.AddValue("K" + i.ToString(), (int)ks[i]);
				si.AddValue("KT" + i.ToString(), keys.GetKeyEvent(ks[i]).getBaseEvent().getTask(), typeof(clsTask));
			}
		}
		private static KeyEvents keyEvents(IPerformer p)
		{
			for (int i = 0; i < p.getEventCount(); i++)
			{
				KeyEvents k = p.getEventByIndex(i) as KeyEvents;
				if (k != null)
					return k;
			}
			return null;
		}
		/// <summary>
		/// Makes the page with the ID id. The page is in EPForm.tmpPage as soon as it exists, so
		/// a failure part way still leaves the caller a page; it is in the load buffer under id
		/// while it loads, until the host removes it.
		/// </summary>
		public EPForm LoadPage(int id)
		{
			if (info == null)
				return page;
			EPForm frm = new EPForm();
			EPForm.tmpPage = frm;
			page = frm;
			clsAppGlobals.pageLoadBuffer.SetPage(frm, id);
			new clsPerformerSerializer(frm).Load(info, context);
			((Iepid)frm).ID = id;
			((Iepid)frm).InstanceName = info.GetString("Name");
			frm.PageTemplateName = info.GetString("Template");
			frm.PageTemplateID = info.GetInt32("TemplateID");
			frm.PrjID = info.GetInt32("PrjID");
			KeyEvents keys = keyEvents(frm);
			int n = info.GetInt32("KeyCount");
			for (int i = 0; i < n && keys != null; i++)
			{
				Keys k = (Keys)info.GetInt32("K" + i.ToString());
				keys.GetKeyEvent(k).getBaseEvent().setTask((clsTask)info.GetValue("KT" + i.ToString(), typeof(clsTask)));
			}
			// the page draws from the loaded drawing list, not the one it was made with
			bool bReload = false;
			((IProperties)frm).OnPropertyChange(EPForm.ID_Drawings, null, ref bReload);
			return frm;
		}
	}
}
