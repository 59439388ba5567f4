using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace AXWrapperSupport
{
	/// <summary>
	/// Carries the picAX image from its resources. It has no behaviour beyond the designer setup.
	/// </summary>
	public class frmAXRes : System.Windows.Forms.Form
	{
		private System.Windows.Forms.PictureBox picAX;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public frmAXRes()
		{
			//
			// Required for Win Form Designer support
			//
			InitializeComponent();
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
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmAXRes));
			this.picAX = new System.Windows.Forms.PictureBox();
			this.SuspendLayout();
			// 
			// picAX
			// 
			this.picAX.Image = ((System.Drawing.Image)(resources.GetObject("picAX.Image")));
			this.picAX.Location = new System.Drawing.Point(24, 32);
			this.picAX.Name = "picAX";
			this.picAX.Size = new System.Drawing.Size(17, 18);
			this.picAX.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.picAX.TabIndex = 0;
			this.picAX.TabStop = false;
			// 
			// frmAXRes
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(292, 266);
			this.Controls.Add(this.picAX);
			this.Name = "frmAXRes";
			this.ShowInTaskbar = false;
			this.Text = "frmAXRes";
			this.ResumeLayout(false);

		}
		#endregion
	}
}
