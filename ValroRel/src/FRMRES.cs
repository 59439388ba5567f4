/*
 * Shows a window, hidden from the taskbar, holding two picture boxes whose images are loaded by
 * key from the form's resources.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
namespace ValroRel
{
	public class FRMRES : System.Windows.Forms.Form
	{
		private System.Windows.Forms.PictureBox picReader;
		private System.Windows.Forms.PictureBox picWriter;

		private System.ComponentModel.Container components = null;

		public FRMRES()
		{
			InitializeComponent();
		}
		protected override void Dispose( bool disposing )
		{
			// Child components are released only when disposing is true; base cleanup runs either
			// way.
			if( disposing )
				if (components != null) 
				{
					components.Dispose();
				}
			base.Dispose( disposing );
		}
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FRMRES));
			this.picReader = new System.Windows.Forms.PictureBox();
			this.picWriter = new System.Windows.Forms.PictureBox();
			this.SuspendLayout();
			// 
			// picReader
			// 
			this.picReader.Image = ((System.Drawing.Image)(resources.GetObject("picReader.Image")));
			this.picReader.Location = new System.Drawing.Point(39, 31);
			this.picReader.Name = "picReader";
			this.picReader.Size = new System.Drawing.Size(16, 16);
			this.picReader.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.picReader.TabIndex = 0;
			this.picReader.TabStop = false;
			// 
			// picWriter
			// 
			this.picWriter.Image = ((System.Drawing.Image)(resources.GetObject("picWriter.Image")));
			this.picWriter.Location = new System.Drawing.Point(63, 141);
			this.picWriter.Name = "picWriter";
			this.picWriter.Size = new System.Drawing.Size(16, 16);
			this.picWriter.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.picWriter.TabIndex = 1;
			this.picWriter.TabStop = false;
			// 
			// FRMRES
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(292, 266);
			this.Controls.Add(this.picWriter);
			this.Controls.Add(this.picReader);
			this.Name = "FRMRES";
			this.ShowInTaskbar = false;
			this.Text = "Resources-TextFile";
			this.ResumeLayout(false);
		}
	}
}
