/*
 * Borderless, taskbar-hidden 19x20 form whose only control is a stretched picture box loaded from
 * this form's resources under the key picSS.Image.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace BrinoZa
{
	public class FRMRES : System.Windows.Forms.Form
	{
        private System.Windows.Forms.PictureBox picSS;
        private System.ComponentModel.Container components = null;

        public FRMRES()
		{
			InitializeComponent();
		}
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
		private void InitializeComponent()
		{
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FRMRES));
            this.picSS = new System.Windows.Forms.PictureBox();
            this.SuspendLayout();
            // 
            // picSS
            // 
            this.picSS.Image = ((System.Drawing.Image)(resources.GetObject("picSS.Image")));
            this.picSS.Location = new System.Drawing.Point(87, 48);
            this.picSS.Name = "picSS";
            this.picSS.Size = new System.Drawing.Size(19, 19);
            this.picSS.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picSS.TabIndex = 0;
            this.picSS.TabStop = false;
            // 
            // FRMRES
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(19, 20);
            this.Controls.Add(this.picSS);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "FRMRES";
            this.ShowInTaskbar = false;
            this.Text = "Resources-SS";
            this.ResumeLayout(false);

        }
		#endregion
	}

}
