/*
 * Holds a page's scroll setting as a clsScroll and edits it in a dialog. setProperty either
 * replaces the held object with a given clsScroll or changes only its on/off flag from any other
 * value. The descriptor turns off typing in the cell and opens dlgPropScroll. On OK the dialog
 * builds a new clsScroll in objRet, and the descriptor passes it to setProperty.
 */
using System;
using System.Drawing;
using System.Runtime.Serialization;
using System.Windows.Forms;

namespace CyvoLix
{
	/// <summary>
	/// The AutoScroll setting of a page. A clsScroll replaces it; a bool (or "True"/"False")
	/// only turns scrolling on or off.
	/// </summary>
	[Serializable]
	public class clsPropScroll : clsProperty
	{
		public clsPropScroll() : base(new clsScroll()) { }
		protected clsPropScroll(SerializationInfo info, StreamingContext context) : base(info, context)
		{
			// Anything else read back is replaced, so the casts in setProperty and Clone2 hold.
			if (!(oValue is clsScroll))
				oValue = new clsScroll();
		}
		public override void setTypeAndValue(object v)
		{
			// Routing through setProperty means a bool leaves the margin and minimum size as they
			// are.
			setProperty(v);
		}
		public override bool setProperty(object v)
		{
			clsScroll s = v as clsScroll;
			if (s != null)
			{
				// clsScroll.Equals compares fields, so a distinct but equal object is not stored,
				// and false is returned.
				if (s.Equals(oValue))
					return false;
				oValue = s;
				return true;
			}
			// null is ignored rather than read as false.
			if (v == null)
				return false;
			clsScroll cur = (clsScroll)oValue;
			bool b = ToBool(v);
			if (b == cur.bEnabled)
				return false;
			// The flag is changed on the held object itself; Clone2 copies that object so a clone
			// does not share it.
			cur.bEnabled = b;
			return true;
		}
		public override clsProperty Clone2()
		{
			clsPropScroll p = (clsPropScroll)MemberwiseClone();
			p.oValue = ((clsScroll)oValue).Clone2();
			return p;
		}
		public override string ToDispString()
		{
			return oValue.ToString();
		}
	}
	public class clsPropScrollDesc : clsPropertyDesc
	{
		public clsPropScrollDesc() { clsInit(); }
		public clsPropScrollDesc(int idx, bool common, object sample) : base(idx, common, sample) { }
		protected override void clsInit()
		{
			objProperty = new clsPropScroll();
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
			dlgPropScroll dlg = new dlgPropScroll();
			dlg.LoadData((clsScroll)objProperty.getValue());
			// Only an OK result applies the dialog's values.
			if (clsAppGlobals.ShowModule(dlg, owner) != DialogResult.OK)
				return false;
			// objRet is a new object, so it replaces the held one instead of toggling it.
			objProperty.setProperty(dlg.objRet);
			newVal = objProperty.getValue();
			return true;
		}
	}

	/// <summary>
	/// Edits a clsScroll: on/off, margin and minimum scrolled size.
	/// </summary>
	public class dlgPropScroll : Form
	{
		private CheckBox chkEnabled = new CheckBox();
		/// <summary>
		/// Index order is margin width, margin height, minimum width, minimum height, as used by
		/// LoadData and btOK_Click.
		/// </summary>
		private NumericUpDown[] nums = new NumericUpDown[4];
		/// <summary>
		/// Stays null unless OK is pressed.
		/// </summary>
		public clsScroll objRet = null;

		public dlgPropScroll()
		{
			SuspendLayout();
			Text = "AutoScroll";
			chkEnabled.Text = "Scroll bars appear when needed";
			chkEnabled.Location = new Point(12, 10);
			chkEnabled.Size = new Size(260, 20);
			Controls.Add(chkEnabled);
			string[] labels = new string[] { "Margin width", "Margin height", "Minimum width", "Minimum height" };
			for (int i = 0; i < 4; i++)
			{
				Label lb = new Label();
				lb.Text = labels[i];
				lb.Location = new Point(12, 42 + i * 28);
				lb.Size = new Size(120, 20);
				Controls.Add(lb);
				nums[i] = new NumericUpDown();
				nums[i].Maximum = 100000;
				nums[i].Location = new Point(140, 40 + i * 28);
				nums[i].Size = new Size(100, 20);
				Controls.Add(nums[i]);
			}
			Button btOK = new Button();
			btOK.Text = "OK";
			btOK.Location = new Point(116, 160);
			// OK builds objRet before setting DialogResult, which closes the modal form; Cancel
			// closes through its DialogResult alone.
			btOK.Click += new EventHandler(btOK_Click);
			Button btCancel = new Button();
			btCancel.Text = "Cancel";
			btCancel.DialogResult = DialogResult.Cancel;
			btCancel.Location = new Point(197, 160);
			Controls.Add(btOK);
			Controls.Add(btCancel);
			AcceptButton = btOK;
			CancelButton = btCancel;
			ClientSize = new Size(284, 194);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			ResumeLayout(false);
		}
		public void LoadData(clsScroll s)
		{
			if (s == null)
				s = new clsScroll();
			chkEnabled.Checked = s.bEnabled;
			int[] v = new int[] { s.Margin.Width, s.Margin.Height, s.MinSize.Width, s.MinSize.Height };
			for (int i = 0; i < 4; i++)
				nums[i].Value = Math.Max(0, Math.Min(100000, v[i]));
		}
		private void btOK_Click(object sender, EventArgs e)
		{
			objRet = new clsScroll();
			objRet.bEnabled = chkEnabled.Checked;
			// Value is a decimal; with no decimal places it is whole, so the int cast keeps it.
			objRet.Margin = new Size((int)nums[0].Value, (int)nums[1].Value);
			objRet.MinSize = new Size((int)nums[2].Value, (int)nums[3].Value);
			DialogResult = DialogResult.OK;
		}
	}
}
