/*
 * Modal picker that lists capture drivers from WebCamWnd.LoadDeviceList. A list position equals
 * the driver index. OK stays disabled until a row is selected; clicking it sets nRet and sName and
 * closes the form with DialogResult.OK.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using CyvoLix;

namespace TelriRio
{
	public class dlgWebCam : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ListBox listBox1;
		private System.Windows.Forms.Button btOK;
		private System.Windows.Forms.Button btCancel;
		private System.Windows.Forms.PictureBox picWebCam;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
        /// <summary>
        /// Stays -1 until OK is clicked with a selection; sName holds the full list text (name and
        /// version).
        /// </summary>
        public int nRet = -1;
        public string sName = "";

		public dlgWebCam()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

            string[] sVal = WebCamWnd.LoadDeviceList();

            if (sVal != null)
            {
                for (int i = 0; i < sVal.Length; i++)
                {
                    listBox1 .Items.Add(sVal[i]);
                }
            }
		}


		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code

		private void InitializeComponent() {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(dlgWebCam));

            this.picWebCam = new PictureBox();
            this.label1 = new Label();
            this.listBox1 = new ListBox();
            this.btOK = new Button();
            this.btCancel = new Button();
            base.SuspendLayout();

            this.picWebCam.Image = (Image)resources.GetObject("picWebCam.Image");

            this.picWebCam.Location = new Point(24, 24);
            this.picWebCam.Name = "picWebCam";
            this.picWebCam.Size = new Size(60, 0x2d);
            this.picWebCam.SizeMode = PictureBoxSizeMode.AutoSize;
            this.picWebCam.TabIndex = 0;
            this.picWebCam.TabStop = false;
            this.label1.Font = new Font("Microsoft Sans Serif", 12f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.label1.ForeColor = Color.FromArgb(0, 0, 0xc0);
            this.label1.Location = new Point(0x80, 0x20);
            this.label1.Name = "label1";
            this.label1.Size = new Size(0x178, 40);
            this.label1.TabIndex = 1;
            this.label1.Text = "Select Web Camera Device";
            this.label1.TextAlign = ContentAlignment.MiddleCenter;
            this.listBox1.Location = new Point(0x38, 0x58);
            this.listBox1.Name = "listBox1";
            this.listBox1.Size = new Size(0x1b0, 0x5f);
            this.listBox1.TabIndex = 2;
            this.listBox1.SelectedIndexChanged += new EventHandler(this.listBox1_SelectedIndexChanged);
            this.btOK.Enabled = false;
            this.btOK.Location = new Point(0xd8, 0xd8);
            this.btOK.Name = "btOK";
            this.btOK.TabIndex = 3;
            this.btOK.Text = "OK";
            this.btOK.Click += new EventHandler(this.btOK_Click);
            this.btCancel.DialogResult = DialogResult.Cancel;
            this.btCancel.Location = new Point(320, 0xd8);
            this.btCancel.Name = "btCancel";
            this.btCancel.TabIndex = 4;
            this.btCancel.Text = "Cancel";
            base.AutoScaleBaseSize = new Size(5, 13);
            base.ClientSize = new Size(0x218, 0x10d);
            base.Controls.Add(this.btCancel);
            base.Controls.Add(this.btOK);
            base.Controls.Add(this.listBox1);
            base.Controls.Add(this.label1);
            base.Controls.Add(this.picWebCam);
            base.FormBorderStyle = FormBorderStyle.FixedDialog;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "dlgWebCam";
            base.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Select Web Camera Device";
            base.ResumeLayout(false);
		}
		#endregion
		/// <summary>
		/// Out-of-range indices, including -1, are ignored, and the list keeps no selection.
		/// </summary>
		public void LoadData( int i )
		{
			// items are preloaded by the constructor
			if( i >= 0 && i < listBox1 .Items.Count )
				listBox1 .SelectedIndex = i;
		}

		private void listBox1_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Keeps OK enabled only while a row is selected.
			btOK .Enabled = listBox1 .SelectedIndex >= 0 ? true : false;  
		}

		private void btOK_Click(object sender, System.EventArgs e)
		{
			nRet = listBox1 .SelectedIndex;
			if( nRet >= 0 )
			{
                sName = listBox1.Items[nRet].ToString();
				DialogResult = DialogResult .OK;
				Close();
			}
		}
	}
}
