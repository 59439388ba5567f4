/*
 * Lets the user pick a chart data source kind from the prototypes added with AddType and then
 * configure it. Each name's position in the list box matches its prototype's index in types.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using CyvoLix;
using EPChart;

namespace VBDialogs
{
	/// <summary>
	/// Picks the kind of a chart's data source among those added with AddType, then lets that
	/// source ask for its settings; OK leaves the source in objRet.
	/// </summary>
	public class dlgPropChartDS : Form
	{
		private ListBox lstTypes;
		private Button btOK;
		private Button btCancel;
		private ArrayList types = new ArrayList();
		public IPerformer PropOwner = null;
		public ChartDS objRet = null;

		public dlgPropChartDS()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			this.lstTypes = new ListBox();
			this.btOK = new Button();
			this.btCancel = new Button();
			this.SuspendLayout();
			this.lstTypes.Location = new Point(8, 8);
			this.lstTypes.Size = new Size(260, 108);
			this.lstTypes.DoubleClick += new EventHandler(this.btOK_Click);
			this.btOK.Location = new Point(112, 124);
			this.btOK.Size = new Size(75, 23);
			this.btOK.Text = "OK";
			this.btOK.Click += new EventHandler(this.btOK_Click);
			this.btCancel.DialogResult = DialogResult.Cancel;
			this.btCancel.Location = new Point(193, 124);
			this.btCancel.Size = new Size(75, 23);
			this.btCancel.Text = "Cancel";
			this.AcceptButton = this.btOK;
			this.CancelButton = this.btCancel;
			this.ClientSize = new Size(276, 156);
			this.Controls.Add(this.lstTypes);
			this.Controls.Add(this.btOK);
			this.Controls.Add(this.btCancel);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Chart data source";
			this.ResumeLayout(false);
		}

		public void AddType(ChartDS ds)
		{
			types.Add(ds);
			lstTypes.Items.Add(ds.TypeName());
		}
		/// <summary>
		/// Selects the kind of ds, whose settings replace that kind's empty ones.
		/// </summary>
		public void LoadData(ChartDS ds)
		{
			for (int i = 0; i < types.Count; i++)
			{
				if (types[i].GetType() == ds.GetType())
				{
					// A clone is edited, so ds itself stays unchanged if the dialog is cancelled.
					types[i] = ds.Clone();
					lstTypes.SelectedIndex = i;
				}
			}
		}

		private void btOK_Click(object sender, EventArgs e)
		{
			if (lstTypes.SelectedIndex < 0)
				return;
			ChartDS ds = (ChartDS)types[lstTypes.SelectedIndex];
			// When the source's own dialog is cancelled, this dialog stays open for another
			// choice.
			if (ds.showSelectionDialog(this, PropOwner))
			{
				objRet = ds;
				this.DialogResult = DialogResult.OK;
			}
		}
	}
}
