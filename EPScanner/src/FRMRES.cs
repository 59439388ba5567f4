using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace EPScanner
{
	/// <summary>
	/// Summary description for FRMRES.
	/// </summary>
	public class FRMRES : System.Windows.Forms.Form
	{
		private System.Windows.Forms.PictureBox picScanner;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// InitializeComponent loads picScanner.Image through a ResourceManager tied to this type,
		/// so renaming or moving the class changes the resource it looks for.
		/// </summary>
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FRMRES));
			this.picScanner = new System.Windows.Forms.PictureBox();
			this.SuspendLayout();
			// 
			// picScanner
			// 
			this.picScanner.Image = ((System.Drawing.Image)(resources.GetObject("picScanner.Image")));
			this.picScanner.Location = new System.Drawing.Point(24, 25);
			this.picScanner.Name = "picScanner";
			this.picScanner.Size = new System.Drawing.Size(30, 29);
			this.picScanner.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.picScanner.TabIndex = 0;
			this.picScanner.TabStop = false;
			// 
			// FRMRES
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(292, 266);
			this.Controls.Add(this.picScanner);
			this.Name = "FRMRES";
			this.ShowInTaskbar = false;
			this.Text = "Resources-Scanner";
			this.ResumeLayout(false);

		}
		#endregion
	}
}
