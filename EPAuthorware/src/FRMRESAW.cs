/*
 * A designer form with a single picture box; its resource set supplies the default icon that
 * EPAuthorwarePlayer's static constructor loads under the same resource name.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace EPAuthorware
{
	public class FRMRESAW : System.Windows.Forms.Form
	{
		private System.Windows.Forms.PictureBox picAuthorwarePlayer;

		private System.ComponentModel.Container components = null;

		public FRMRESAW()
		{
			InitializeComponent();
		}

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

		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FRMRESAW));
			this.picAuthorwarePlayer = new System.Windows.Forms.PictureBox();
			this.SuspendLayout();
			// 
			// picAuthorwarePlayer
			// 
			this.picAuthorwarePlayer.Image = ((System.Drawing.Image)(resources.GetObject("picAuthorwarePlayer.Image")));
			this.picAuthorwarePlayer.Location = new System.Drawing.Point(24, 32);
			this.picAuthorwarePlayer.Name = "picAuthorwarePlayer";
			this.picAuthorwarePlayer.Size = new System.Drawing.Size(20, 20);
			this.picAuthorwarePlayer.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.picAuthorwarePlayer.TabIndex = 0;
			this.picAuthorwarePlayer.TabStop = false;
			// 
			// FRMRESAW
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(292, 266);
			this.Controls.Add(this.picAuthorwarePlayer);
			this.Name = "FRMRESAW";
			this.Text = "FRMRESAW";
			this.ResumeLayout(false);
		}
	}
}
