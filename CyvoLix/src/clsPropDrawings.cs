/*
 * Holds a page's drawing list as a property and edits it in a modal dialog. The descriptor passes
 * dlgDrawings a clone of the current list and the owner page's back colour, then stores the
 * dialog's list only on OK, so Cancel leaves the property as it was. Inside the dialog, every add,
 * edit, remove or move changes objRet and then calls fill. fill rebuilds the list box and repaints
 * the preview.
 */
using System;
using System.Drawing;
using System.Runtime.Serialization;
using System.Windows.Forms;

namespace CyvoLix
{
	/// <summary>
	/// The drawings of a page (a clsDrawingList; never null).
	/// </summary>
	[Serializable]
	public class clsPropDrawings : clsProperty
	{
		public clsPropDrawings() : base(new clsDrawingList()) { }
		/// <summary>
		/// Deserialized data whose value is not a drawing list is replaced by an empty one, so the
		/// clsDrawingList casts in Clone2 and showSelectionDialog hold.
		/// </summary>
		protected clsPropDrawings(SerializationInfo info, StreamingContext context) : base(info, context)
		{
			if (!(oValue is clsDrawingList))
				oValue = new clsDrawingList();
		}
		/// <summary>
		/// Anything other than a clsDrawingList is ignored, keeping the current list.
		/// </summary>
		public override void setTypeAndValue(object v)
		{
			if (v is clsDrawingList)
				oValue = v;
		}
		/// <summary>
		/// Any list counts as a change and returns true, even the one already held, since no
		/// comparison is made.
		/// </summary>
		public override bool setProperty(object v)
		{
			if (!(v is clsDrawingList))
				return false;
			oValue = v;
			return true;
		}
		public override clsProperty Clone2()
		{
			// MemberwiseClone alone would share one list object, so the copy gets the list's own
			// Clone2 result instead.
			clsPropDrawings p = (clsPropDrawings)MemberwiseClone();
			p.oValue = ((clsDrawingList)oValue).Clone2();
			return p;
		}
		public override string ToDispString()
		{
			return oValue.ToString();
		}
	}
	public class clsPropDrawingsDesc : clsPropertyDesc
	{
		public clsPropDrawingsDesc() { clsInit(); }
		public clsPropDrawingsDesc(int idx, bool common, object sample) : base(idx, common, sample) { }
		protected override void clsInit()
		{
			objProperty = new clsPropDrawings();
		}
		public override bool allowInPlaceEditing()
		{
			return false;
		}
		public override bool useSelectionDialog()
		{
			return true;
		}
		public override bool showSelectionDialog(Form owner, ref object newVal)
		{
			dlgDrawings dlg = new dlgDrawings();
			// An owner that is not a Control gets a white preview background.
			Control page = objProperty.owner as Control;
			dlg.LoadData(((clsDrawingList)objProperty.getValue()).Clone2(), page == null ? Color.White : page.BackColor);
			if (clsAppGlobals.ShowModule(dlg, owner) != DialogResult.OK)
				return false;
			objProperty.setProperty(dlg.objRet);
			newVal = dlg.objRet;
			return true;
		}
	}

	/// <summary>
	/// Edits the drawings of a page: add a drawing of a chosen kind, edit its settings, remove
	/// it or move it in the drawing order, with a preview of the result.
	/// </summary>
	public class dlgDrawings : Form
	{
		/// <summary>
		/// The order here fixes each kind's index in cbKind, and btAdd_Click creates
		/// kinds[cbKind.SelectedIndex]. The combo items must therefore stay in this same order.
		/// </summary>
		static Type[] kinds = new Type[] { typeof(clsDrawLine), typeof(clsDrawRect), typeof(clsDrawEllips), typeof(clsDrawCircle), typeof(clsDrawArc), typeof(clsDrawText), typeof(clsDrawImage), typeof(clsDrawBezier), typeof(clsDrawRotate) };
		private ListBox lst = new ListBox();
		private ComboBox cbKind = new ComboBox();
		private Panel pnlPreview = new Panel();
		/// <summary>
		/// Set by LoadData and changed in place by every button; the descriptor reads it after OK.
		/// </summary>
		public clsDrawingList objRet = null;

		public dlgDrawings()
		{
			SuspendLayout();
			Text = "Drawings";
			lst.IntegralHeight = false;
			lst.Location = new Point(8, 8);
			lst.Size = new Size(200, 260);
			lst.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
			lst.DoubleClick += new EventHandler(btEdit_Click);
			Controls.Add(lst);
			cbKind.DropDownStyle = ComboBoxStyle.DropDownList;
			// Each kind is created here only to read its DrawingType as the text shown in the
			// combo.
			foreach (Type t in kinds)
				cbKind.Items.Add(((clsDrawing)Activator.CreateInstance(t)).DrawingType);
			cbKind.SelectedIndex = 0;
			cbKind.Location = new Point(8, 276);
			cbKind.Size = new Size(120, 21);
			cbKind.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			Controls.Add(cbKind);
			string[] bts = new string[] { "Add", "Edit", "Remove", "Up", "Down" };
			EventHandler[] hs = new EventHandler[] { new EventHandler(btAdd_Click), new EventHandler(btEdit_Click), new EventHandler(btDel_Click), new EventHandler(btUp_Click), new EventHandler(btDown_Click) };
			for (int i = 0; i < bts.Length; i++)
			{
				Button b = new Button();
				b.Text = bts[i];
				b.Size = new Size(60, 23);
				// Add sits right of cbKind, and the other four form a row below at 64-pixel steps:
				// Edit at x 8, Remove at 72, Up at 136 and Down at 200.
				b.Location = i == 0 ? new Point(134, 275) : new Point(8 + (i - 1) * 64, 304);
				b.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
				b.Click += hs[i];
				Controls.Add(b);
			}
			pnlPreview.BorderStyle = BorderStyle.FixedSingle;
			pnlPreview.Location = new Point(216, 8);
			pnlPreview.Size = new Size(320, 290);
			pnlPreview.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			pnlPreview.Paint += new PaintEventHandler(pnlPreview_Paint);
			Controls.Add(pnlPreview);
			Button btOK = new Button();
			btOK.Text = "OK";
			btOK.DialogResult = DialogResult.OK;
			btOK.Location = new Point(380, 304);
			btOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			Button btCancel = new Button();
			btCancel.Text = "Cancel";
			btCancel.DialogResult = DialogResult.Cancel;
			btCancel.Location = new Point(461, 304);
			btCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			Controls.Add(btOK);
			Controls.Add(btCancel);
			AcceptButton = btOK;
			CancelButton = btCancel;
			ClientSize = new Size(544, 336);
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			ResumeLayout(false);
		}
		public void LoadData(clsDrawingList list, Color back)
		{
			// A null list becomes an empty one, so the rest of the dialog can index objRet without
			// null checks.
			objRet = list == null ? new clsDrawingList() : list;
			pnlPreview.BackColor = back;
			fill(0);
		}
		/// <summary>
		/// Rebuilds the list box from objRet and selects sel only when it is in range. For example,
		/// -1 after the last drawing is removed leaves nothing selected.
		/// </summary>
		void fill(int sel)
		{
			lst.Items.Clear();
			for (int i = 0; i < objRet.Count; i++)
				lst.Items.Add(objRet[i].ToString());
			if (sel >= 0 && sel < lst.Items.Count)
				lst.SelectedIndex = sel;
			pnlPreview.Invalidate();
		}
		private void pnlPreview_Paint(object sender, PaintEventArgs e)
		{
			// Drawings paint in list order, so later ones cover earlier ones, and hidden ones are
			// skipped. An exception from one drawing is swallowed so the rest still paint.
			for (int i = 0; i < objRet.Count; i++)
			{
				clsDrawing d = objRet[i];
				if (!d.bVisible)
					continue;
				try
				{
					d.Draw(e.Graphics);
				}
				catch (Exception)
				{
				}
			}
		}
		bool edit(clsDrawing d)
		{
			dlgEditFields dlg = new dlgEditFields();
			// Hides the nActID field in the editor, so the ID given by the list is not offered for
			// change.
			dlg.Hide("nActID");
			dlg.LoadData(d.DrawingType, d);
			return clsAppGlobals.ShowModule(dlg, this) == DialogResult.OK;
		}
		private void btAdd_Click(object sender, EventArgs e)
		{
			// The new drawing takes a fresh ID from the list and a name built from it, so ID 7
			// gives "Draw7". It joins the list only if the editor closes with OK.
			clsDrawing d = (clsDrawing)Activator.CreateInstance(kinds[cbKind.SelectedIndex]);
			d.nActID = objRet.GetNewDrawingID();
			d.name = "Draw" + d.nActID.ToString();
			if (!edit(d))
				return;
			objRet.AddDrawing(d);
			fill(objRet.Count - 1);
		}
		private void btEdit_Click(object sender, EventArgs e)
		{
			int i = lst.SelectedIndex;
			if (i < 0)
				return;
			// The editor works on a copy, and only on OK does the copy replace the original at the
			// same index. Cancelling therefore keeps the old drawing untouched.
			clsDrawing d = objRet[i].Clone2();
			if (!edit(d))
				return;
			objRet.RemoveAt(i);
			objRet.Insert(i, d);
			fill(i);
		}
		private void btDel_Click(object sender, EventArgs e)
		{
			int i = lst.SelectedIndex;
			if (i < 0)
				return;
			objRet.RemoveAt(i);
			// Keeps the selection at the same position, or on the new last item. Removing the only
			// drawing gives Min(0, -1) = -1, which selects nothing.
			fill(Math.Min(i, objRet.Count - 1));
		}
		void move(int d)
		{
			int i = lst.SelectedIndex;
			// d is -1 or 1, and a move past either end is ignored. With three drawings, Down on
			// index 2 gives 3, which is rejected.
			if (i < 0 || i + d < 0 || i + d >= objRet.Count)
				return;
			clsDrawing x = objRet[i];
			objRet.RemoveAt(i);
			objRet.Insert(i + d, x);
			fill(i + d);
		}
		private void btUp_Click(object sender, EventArgs e)
		{
			move(-1);
		}
		private void btDown_Click(object sender, EventArgs e)
		{
			move(1);
		}
	}
}
