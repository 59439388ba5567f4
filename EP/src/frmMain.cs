/*
 * Builds an HTML reference for the performers listed in a dialog's tree, and handles a few
 * main-form events. createPerformerReference reads the output folder from the application
 * configuration. It writes an index page with one row per performer, then one page per performer
 * listing its properties, its methods with their parameters, and its events. writeEventRef
 * recurses into grouped events. The static pageMaps array is shared with map_Closing, which clears
 * the slot of a closing map page, and clsTimeLimit stores an expiry flag and a time through custom
 * serialization.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Text;
using System.ComponentModel;
using System.Threading;
using System.Runtime.Serialization;

namespace EP
{
	internal partial class frmMain : System.Windows.Forms.Form
	{
		#region fields and constructors

		/// <summary>
		/// Shared by all instances. map_Closing nulls the slot of the page being closed and any
		/// disposed pages it passes, so slots may be null.
		/// </summary>
		public static frmMapPage[] pageMaps;
		public static CyvoLix.clsUIText objUIText = new CyvoLix.clsUIText();
		/// <summary>
		/// Built from objUIText, which is declared first so that static field initialization has it
		/// ready when this initializer runs.
		/// </summary>
		public static CyvoLix.clsUIMessages objUIMenu = new CyvoLix.clsUIMessages(objUIText);


		private void createPerformerReference(object sender, System.EventArgs e) {
			string sLang = objUIText.GetLangCode().ToLower();
			ushort iLangID = CyvoLix.clsAppGlobals.objUIText.CurrentLangID;
			string sTpath;
			clsObjNodeType oTag;
			CyvoLix.IPerformer p;
			CyvoLix.EPAppReg reg = new CyvoLix.EPAppReg("Config");
			string sRefFolder = reg.GetRegValueString("RefPath");
			// An empty RefPath value falls back to a fixed default folder. The folder must already
			// exist, since nothing here creates it.
			if(sRefFolder.Length == 0) {
				sRefFolder = "C:\\EPSamples\\PerformerRef";
			}			
			if(!Directory.Exists(sRefFolder)) {
				MessageBox.Show("Invalid Reference Folder");
				return;
			}
			dlgPerformers dlg = new dlgPerformers();
			// The dialog's tree is the source of performers below, and the dialog is closed only
			// after every page is written.
			CyvoLix.clsAppGlobals.ShowNonModule(dlg);
			TreeView t = dlg.GetTreeView();
			// The index file is overwritten on each run and written as Unicode. Its links point to
			// the per-performer files created in the second pass.
			StreamWriter sw =new StreamWriter(System.IO.Path.Combine(sRefFolder,"PerformerRef.html"),false,Encoding.Unicode);
			sTpath = "<HTML><Header>";
			// For a Chinese UI language code, a charset meta tag is added to the header.
			if(sLang == "chi") {
				sTpath += "<meta http-equiv=\"content-type\" content=\"text/html; charset=gb2312\">";
			}
			sTpath += "</Header><Body>";
			sw.WriteLine(sTpath);
			sw.WriteLine("<H1>Lorvaza " + objUIText.GetText(objUIMenu,(ushort)SPECIAL_MENUS.mnuPerformer) + "</H1>");
			sw.WriteLine("<p>Lorvaza is constantly being enriched and improved. Please go to <a href='http://www.performer-portal.example'>http://www.performer-portal.example</a> to download new versions and new performers.<br>");
			sw.WriteLine("You may sign in User Forum on <a href='http://www.performer-portal.example'>http://www.performer-portal.example</a> with your email address so that you will be notified when new performers are available or major updates are available. </p>");
			sw.WriteLine("<H3>Table of contents</H3>");
			sw.WriteLine("<p>");
			sw.WriteLine("<table border=1>");
			// Only the second level of the tree is read. Each top-level node is a group whose
			// children carry a clsObjNodeType tag holding the performer in data. Children whose
			// data is not a performer, or whose StaticTypeName is empty, get no row.
			for(int k=0;k<t.Nodes.Count;k++) {
				for(int j=0;j<t.Nodes[k].Nodes.Count;j++) {
					oTag = t.Nodes[k].Nodes[j].Tag as clsObjNodeType;
					p = oTag.data as CyvoLix.IPerformer;
					if(p != null && p.StaticTypeName.Length > 0) {
						sw.WriteLine("<tr>");
						sw.WriteLine("<td>");
						// The link target and image name are read with UseDefault set, and the
						// visible label after it is cleared. The second pass reads the file name
						// the same way, so each href matches the file it opens.
						CyvoLix.clsUIText.UseDefault = true;
						sTpath = "<a href=\"" + p.StaticTypeName + ".html\"><img src=\"" + p.StaticTypeName.ToLower();
						CyvoLix.clsUIText.UseDefault = false;
						sTpath += ".JPG\" WIDTH=\"32px\" HEIGHT=\"32px\">" + p.StaticTypeName + "</a>";
						sw.WriteLine(sTpath);
						sw.WriteLine("</td>");
						sw.WriteLine("<td>");
						sw.WriteLine(p.StaticDescription);
						sw.WriteLine("</td>");
						sw.WriteLine("</tr>");
					}
				}
			}
			sw.WriteLine("</table>");
			sw.WriteLine("</p>");
			sw.WriteLine("<p><br>©2004 Ixnorel Enterprises Ltd. All rights reserved.</p>");
			sw.WriteLine("</Body></HTML>");
			sw.Close();
			sTpath = "";
			// A second pass over the same nodes with the same filter, so every index row has a
			// page. Two performers with the same StaticTypeName write to one file, and the later
			// one overwrites the earlier.
			for(int k=0;k<t.Nodes.Count;k++) {
				for(int j=0;j<t.Nodes[k].Nodes.Count;j++) {
					oTag = t.Nodes[k].Nodes[j].Tag as clsObjNodeType;
					p = oTag.data as CyvoLix.IPerformer;
					if(p != null && p.StaticTypeName.Length > 0) {
						CyvoLix.clsUIText.UseDefault = true;
						sw =new StreamWriter(System.IO.Path.Combine(sRefFolder,p.StaticTypeName + ".html"),false,Encoding.Unicode);
						CyvoLix.clsUIText.UseDefault = false;
						sTpath = "<HTML><Header>";
						if(sLang == "chi") {
							sTpath += "<meta http-equiv=\"content-type\" content=\"text/html; charset=gb2312\">";
						}
						sTpath += "</Header><Body>";
						sw.WriteLine(sTpath);
						sw.WriteLine("<H1><a href=\"PerformerRef.html\">Lorvaza " + objUIText.GetText(objUIMenu,(ushort)SPECIAL_MENUS.mnuPerformer) + "</a></H1>");
						sw.WriteLine("<H3>" + p.StaticTypeName + "</H3>");
						CyvoLix.clsUIText.UseDefault = true;
						sw.WriteLine("<p><img src=\"" + p.StaticTypeName.ToLower() + ".JPG\" WIDTH=\"32px\" HEIGHT=\"32px\">");
						CyvoLix.clsUIText.UseDefault = false;
						sw.WriteLine(p.StaticDescription);
						sw.WriteLine("</p>");
						sw.WriteLine("<p>");
						sw.WriteLine("<dir>");
						// The prop, method and event anchors link to the section headings written
						// below.
						sw.WriteLine("<li><a href=\"#prop\"><img src=property.JPG>" + objUIText.GetText(objUIMenu,(ushort)main.cmProperty) + "</a>");
						sw.WriteLine("<li><a href=\"#method\"><img src=method.JPG>" + objUIText.GetText(CyvoLix.ep.objUIForms,(ushort)loc_bldr.methodMethodCap) + "</a>");
						sw.WriteLine("<li><a href=\"#event\"><img src=event.JPG>" + objUIText.GetText(CyvoLix.ep.objUIForms,(ushort)loc_bldr.methodEventCap) + "</a>");
						sw.WriteLine("</dir>");
						sw.WriteLine("</p>");
						//property
						sw.WriteLine("<p><b>" + objUIText.GetText(objUIMenu,(ushort)main.cmProperty) + "<a name=\"prop\"></a></b><br>");
						sw.WriteLine("<table border=1>");
						sw.WriteLine("<tr bgColor=grey>");
						sw.WriteLine("<td>");
						sw.WriteLine("Property name");
						sw.WriteLine("</td>");
						sw.WriteLine("<td>");
						sw.WriteLine("Description");
						sw.WriteLine("</td>");
						sw.WriteLine("</tr>");
						// Count is the number of properties. Names and descriptions are read by
						// the same index.
						for(int k1=0;k1<p.Count;k1++) {
							sw.WriteLine("<tr>");
							sw.WriteLine("<td>");
							sw.WriteLine(p.GetPropertyName(k1));
							sw.WriteLine("</td>");
							sw.WriteLine("<td>");
							sw.WriteLine(p.GetPropertyDesc(k1));
							sw.WriteLine("</td>");
							sw.WriteLine("</tr>");
						}
						sw.WriteLine("</table>");
						sw.WriteLine("</p>");
						//method
						sw.WriteLine("<p><b>" + objUIText.GetText(CyvoLix.ep.objUIForms,(ushort)loc_bldr.methodMethodCap) + "<a name=\"method\"></a></b><br>");
						sw.WriteLine("<table border=1>");
						sw.WriteLine("<tr bgColor=grey>");
						sw.WriteLine("<td>");
						sw.WriteLine("Method name");
						sw.WriteLine("</td>");
						sw.WriteLine("<td>");
						sw.WriteLine("Description");
						sw.WriteLine("</td>");
						sw.WriteLine("</tr>");
						for(int k1=0;k1<p.getMethodCount();k1++) {
							sw.WriteLine("<tr>");
							sw.WriteLine("<td>");
							// If reading the method name throws, the name cell is left empty and
							// the row continues.
							try
							{
								sw.WriteLine(p.getMethod(k1).MethodName);
							}
							catch
							{
							}
							sw.WriteLine("</td>");
							sw.WriteLine("<td>");
							sw.WriteLine(p.getMethod(k1).MethodDesc);
							// Parameters appear as a nested table inside the description cell, and
							// only when the method has any.
							if(p.getMethod(k1).ParamCount > 0) {
								sw.WriteLine("<br>Parameters<br><table border=1>");
								sw.WriteLine("<tr bgColor=grey>");
								sw.WriteLine("<td>");
								sw.WriteLine("Parameter name");
								sw.WriteLine("</td>");
								sw.WriteLine("<td>");
								sw.WriteLine("Description");
								sw.WriteLine("</td>");
								sw.WriteLine("</tr>");
								for(int i=0;i<p.getMethod(k1).ParamCount;i++) {
									sw.WriteLine("<tr>");
									sw.WriteLine("<td>");
									sw.WriteLine(p.getMethod(k1).GetParameterName(i));
									sw.WriteLine("</td>");
									sw.WriteLine("<td>");
									sw.WriteLine(p.getMethod(k1).GetParameterDesc(i));
									sw.WriteLine("</td>");
									sw.WriteLine("</tr>");
								}
								sw.WriteLine("</table>");
							}
							sw.WriteLine("</td>");
							sw.WriteLine("</tr>");
						}
						sw.WriteLine("</table>");
						sw.WriteLine("</p>");
						//event
						sw.WriteLine("<p><b>" + objUIText.GetText(CyvoLix.ep.objUIForms,(ushort)loc_bldr.methodEventCap) + "<a name=\"event\"></a></b><br>");
						sw.WriteLine("<table border=1>");
						sw.WriteLine("<tr bgColor=grey>");
						sw.WriteLine("<td>");
						sw.WriteLine("Parent event");
						sw.WriteLine("</td>");
						sw.WriteLine("<td>");
						sw.WriteLine("Event name");
						sw.WriteLine("</td>");
						sw.WriteLine("<td>");
						sw.WriteLine("Description");
						sw.WriteLine("</td>");
						sw.WriteLine("</tr>");
						// Top-level events have no parent, so their first column is empty. Grouped
						// events are expanded by writeEventRef.
						for(int k1=0;k1<p.getEventCount();k1++) {
							writeEventRef(sw,null,p.getEventByIndex(k1),p);
						}
						sw.WriteLine("</table>");
						sw.WriteLine("</p>");
						sw.WriteLine("<p><a href=\"PerformerRef.html\">Lorvaza " + objUIText.GetText(objUIMenu,(ushort)SPECIAL_MENUS.mnuPerformer) + "</a></p>");
						sw.WriteLine("<p><br>©2004 Ixnorel Enterprises Ltd. All rights reserved.</p>");
						sw.WriteLine("</Body></HTML>");
						sw.Close();
					}
				}
			}
			dlg.Close();
		}

		/// <summary>
		/// Writes one row for ev and, when ev is a clsMultiEvent, one row per member under it,
		/// recursively, with the enclosing event's name in the first column. Example: a group A
		/// holding B and C gives rows (empty, A), (A, B), (A, C). A null event writes nothing.
		/// </summary>
		private void writeEventRef(StreamWriter sw, string ep, CyvoLix.IEvent ev, CyvoLix.IPerformer p) {
			if(ev == null) {
				return;
			}
			sw.WriteLine("<tr>");
			sw.WriteLine("<td>");
			if(ep != null) {
				sw.WriteLine(ep);
			}
			sw.WriteLine("</td>");
			sw.WriteLine("<td>");
			sw.WriteLine(p.getEventNameByID(ev.ID));
			sw.WriteLine("</td>");
			sw.WriteLine("<td>");
			sw.WriteLine(p.getEventDescByID(ev.ID));
			sw.WriteLine("</td>");
			sw.WriteLine("</tr>");
			CyvoLix.clsMultiEvent me = ev as CyvoLix.clsMultiEvent;
			if(me != null) {
				for(int k=0;k<me.Count;k++) {
					writeEventRef(sw,p.getEventNameByID(ev.ID),me[k],p);
				}
			}
		}
		private void onMinimizeApp(object sender, EventArgs e) {
			WindowState = FormWindowState.Minimized;
		}
		/// <summary>
		/// ThreadAbortException is ignored. Any other exception is passed on, and a thrown object
		/// that is not an Exception is turned into text and wrapped in one.
		/// </summary>
		private static void currentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e){
			Exception ex = e.ExceptionObject as Exception;
			if(ex != null) {
				if(ex is ThreadAbortException) {
					return;
				}
				CyvoLix.clsAppGlobals.NotifyException(sender,ex);
			}
			else {
				CyvoLix.clsAppGlobals.NotifyException(sender,new Exception(CyvoLix.clsProperty.ToString(e.ExceptionObject)));
			}
		}
		/// <summary>
		/// Matches by MapPageID rather than by reference. The scan stops at the first match, so
		/// disposed entries after it are left until a later close.
		/// </summary>
		private void map_Closing(object sender, System.ComponentModel.CancelEventArgs e) {
			frmMapPage map = sender as frmMapPage;
			if(map != null && pageMaps != null) {
				for(int k=0;k<pageMaps.Length;k++) {
					if(pageMaps[k] != null) {
						if(pageMaps[k].IsDisposed) {
							pageMaps[k] = null;
						}
						else if(pageMaps[k].MapPageID == map.MapPageID) {
							pageMaps[k] = null;
							return;
						}
					}
				}
			}
		}
		#endregion
	}
	/// <summary>
	/// Holds a count and an error text, starting at zero and empty.
	/// </summary>
	public class clsDeltaReturn {
		public int nCount = 0;
		public string sErr = "";
	}
	[Serializable()]
	internal class clsTimeLimit:ISerializable {
		public bool bExpired = false;
		/// <summary>
		/// Defaults to the creation time and is replaced by the stored value on deserialization.
		/// </summary>
		public DateTime dt = DateTime.Now;

		public clsTimeLimit() {
		}
	
		/// <summary>
		/// Writes the flag and time under exp and dt, then entries i0 to i99 holding 0 to 99. The
		/// deserializing constructor reads back only exp and dt.
		/// </summary>
		public void GetObjectData(SerializationInfo info, StreamingContext context) {
			info.AddValue("exp",bExpired);
			info.AddValue("dt",dt);
			for(int i=0;i<100;i++) {
				info.AddValue("i" + i.ToString(),i);
			}
		}
		protected clsTimeLimit(SerializationInfo info, StreamingContext context) {
			bExpired = info.GetBoolean("exp");
			dt = info.GetDateTime("dt");
		}
	}

}
