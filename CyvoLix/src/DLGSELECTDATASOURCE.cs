/*
 * A modal dialog that lists the data source types given to LoadData, preselects one, and on OK
 * stores the chosen entry in objRet and closes with DialogResult.OK. Cancel closes through the
 * button's own DialogResult. The form also serves as a translatable text subset: the constructor
 * hands txtUI to the shared UI text service, SetUIText pulls captions back from it, and a
 * right-click outside run mode opens that service's text menu.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace CyvoLix
{
	public class dlgSelectDataSource : System.Windows.Forms.Form, IUIText
	{
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ListBox listBox1;
		private System.Windows.Forms.Button btOK;
		private System.Windows.Forms.Button btCancel;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Stays null unless OK is pressed with an item selected, so callers should read it only
		/// after a DialogResult of OK.
		/// </summary>
		public DataSourceType objRet = null;
		private const ushort nSubsetID = 2000;
		private string[] txtUI = null;

		public dlgSelectDataSource()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// txtUI is passed by ref so the service can fill it; SubsetName, Count and DefaultText
			// index that array directly and need it set.
			clsAppGlobals.objUIText.SetupMultiUI(this, ref txtUI);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(dlgSelectDataSource));
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.label1 = new System.Windows.Forms.Label();
			this.listBox1 = new System.Windows.Forms.ListBox();
			this.btOK = new System.Windows.Forms.Button();
			this.btCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// pictureBox1
			// 
			this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
			this.pictureBox1.Location = new System.Drawing.Point(26, 18);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(16, 16);
			this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.pictureBox1.TabIndex = 0;
			this.pictureBox1.TabStop = false;
			// 
			// label1
			// 
			this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label1.ForeColor = System.Drawing.SystemColors.ActiveCaption;
			this.label1.Location = new System.Drawing.Point(77, 20);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(211, 23);
			this.label1.TabIndex = 1;
			this.label1.Tag = "1";
			this.label1.Text = "Select data source type";
			// 
			// listBox1
			// 
			this.listBox1.Location = new System.Drawing.Point(73, 63);
			this.listBox1.Name = "listBox1";
			this.listBox1.Size = new System.Drawing.Size(163, 134);
			this.listBox1.TabIndex = 2;
			// 
			// btOK
			// 
			this.btOK.Location = new System.Drawing.Point(118, 217);
			this.btOK.Name = "btOK";
			this.btOK.TabIndex = 3;
			this.btOK.Text = "OK";
			this.btOK.Click += new System.EventHandler(this.btOK_Click);
			// 
			// btCancel
			// 
			this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btCancel.Location = new System.Drawing.Point(199, 217);
			this.btCancel.Name = "btCancel";
			this.btCancel.TabIndex = 4;
			this.btCancel.Text = "Cancel";
			// 
			// dlgSelectDataSource
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(317, 266);
			this.Controls.Add(this.btCancel);
			this.Controls.Add(this.btOK);
			this.Controls.Add(this.listBox1);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.pictureBox1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "dlgSelectDataSource";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Select Data Source Type";
			this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.dlgSelectDataSource_MouseDown);
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// Preselects the entry that Equals the runtime type of dts; with no dts none is matched.
		/// </summary>
		public void LoadData(DataSourceTypeList types, IEPDataSource dts)
		{
			listBox1.Items.Clear();
			for (int i = 0; i < types.Count; ++ i)
			{
				listBox1.Items.Add(types[i]);
				// Each entry is compared with the System.Type of dts through the entry's own
				// Equals; if several match, the last one stays selected.
				if (dts != null && types[i].Equals(dts.GetType()))
					listBox1.SelectedIndex = i;
			}

			// With no match the first entry is chosen, so OK has something to return; an empty
			// list keeps SelectedIndex at -1.
			if ((listBox1.Items.Count > 0) && (listBox1.SelectedIndex < 0))
				listBox1.SelectedIndex = 0;
		}
		private void btOK_Click(object sender, System.EventArgs e)
		{
			int index = listBox1.SelectedIndex;
			// With nothing selected, OK leaves the dialog open and objRet unchanged.
			if (index >= 0)
			{
				objRet = listBox1.Items[index] as DataSourceType;
				DialogResult = DialogResult.OK;
				Close();
			}
		}
		private void dlgSelectDataSource_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// The text menu opens only in design mode, on the right button, and when the UI text
			// is writable.
			if (!clsAppGlobals.RunMode && (e.Button == MouseButtons.Right))
			{
				if (!clsAppGlobals.objUIText.ReadOnly)
				{
					IUIText[] uiList2 = new IUIText[1];
					uiList2[0] = this;
					ContextMenu menu = clsAppGlobals.objUIText.CreateUIMenu(uiList2, this);
					menu.Show(this, new Point(e.X, e.Y));
				}
			}
		}
		#region IUIText Members

		public IUIText[] GetAllUI() 
		{
			IUIText[] uiList = new IUIText[1];
			uiList[0] = this;
			return uiList;
		}

		public void SetUIText(object sender, System.EventArgs e)
		{
			if (!IsDisposed)
			{
				// Index 0 of this subset is the caption; both button captions come from the shared
				// forms subset at indices 2 and 3.
				Text = clsAppGlobals.objUIText.GetText(this, 0);
				btOK.Text = clsAppGlobals.objUIText.GetText(ep.objUIForms, 2);
				btCancel.Text = clsAppGlobals.objUIText.GetText(ep.objUIForms, 3);
				clsAppGlobals.objUIText.SetUIText(this);
			}
		}

		public string SubsetName
		{
			get { return txtUI[0]; }
		}

		public string CategoryName
		{
			get
			{
				return "System";
			}
		}

		public ushort Count
		{
			get { return (ushort) txtUI.Length; }
		}

		public ushort CategoryID
		{
			get
			{
				return	39;
			}
		}

		public ushort SubsetID
		{
			get
			{
				return	nSubsetID;
			}
		}

		public string DefaultText(ushort index)
		{
			return txtUI[index];
		}

		public ushort TextID(ushort index)
		{
			// Example: index 1 gives 39 + 1 + 2000 = 2040.
			return (ushort) (this.CategoryID + index + this.SubsetID);
		}


		#endregion
	}
}
