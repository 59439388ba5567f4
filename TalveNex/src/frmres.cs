using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace TalveNex
{
	/// <summary>
	/// Summary description for frmres.
	/// </summary>
	public class FRMRES : System.Windows.Forms.Form
	{
		/// <summary>
		/// Holds the image read from this form's resources. AutoSize gives the box the image's own
		/// size instead of the designer's 30 by 32.
		/// </summary>
		private System.Windows.Forms.PictureBox picImg;
		private System.ComponentModel.Container components = null;

		public FRMRES()
		{
			//
			// Required for Windows Form Designer support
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FRMRES));
			this.picImg = new System.Windows.Forms.PictureBox();
			this.SuspendLayout();
			// 
			// picImg
			// 
			this.picImg.Image = ((System.Drawing.Image)(resources.GetObject("picImg.Image")));
			this.picImg.Location = new System.Drawing.Point(30, 14);
			this.picImg.Name = "picImg";
			this.picImg.Size = new System.Drawing.Size(30, 32);
			this.picImg.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.picImg.TabIndex = 0;
			this.picImg.TabStop = false;
			// 
			// FRMRES
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(292, 266);
			this.Controls.Add(this.picImg);
			this.Name = "FRMRES";
			this.ShowInTaskbar = false;
			this.Text = "Resources-Image";
			this.ResumeLayout(false);

		}
		#endregion
	}
}
