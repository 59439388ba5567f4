/*
 * A form that is never meant to be seen: its five picture boxes take their images from the form's
 * embedded resources when the constructor runs InitializeComponent, so an instance must be built
 * before they can be read.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
namespace CyvoLix
{
	/// <summary>
	/// Holds the pictures of the core's performers and property window; they read them from
	/// this form's resources by key.
	/// </summary>
	public class FRMRES : System.Windows.Forms.Form
	{
		private System.Windows.Forms.PictureBox picForm;
		private System.Windows.Forms.PictureBox picString;
		private System.Windows.Forms.PictureBox picMenu;
		private System.Windows.Forms.PictureBox picDBTR;
		private System.Windows.Forms.PictureBox picDropDown;

		private System.ComponentModel.Container components = null;

		public FRMRES()
		{
			InitializeComponent();
		}
		protected override void Dispose( bool disposing )
		{
			// Only a disposing call releases the component container; base.Dispose runs in either
			// case.
			if( disposing )
				if (components != null) 
				{
					components.Dispose();
				}
			base.Dispose( disposing );
		}
		/// <summary>
		/// Images load by key from this form's embedded resources, so renaming a control needs its
		/// resource keys renamed too.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FRMRES));
			this.picForm = new System.Windows.Forms.PictureBox();
			this.picString = new System.Windows.Forms.PictureBox();
			this.picMenu = new System.Windows.Forms.PictureBox();
			this.picDBTR = new System.Windows.Forms.PictureBox();
			this.picDropDown = new System.Windows.Forms.PictureBox();
			this.SuspendLayout();
			// 
			// picForm
			// 
			this.picForm.Image = ((System.Drawing.Image)(resources.GetObject("picForm.Image")));
			this.picForm.Location = new System.Drawing.Point(24, 24);
			this.picForm.Name = "picForm";
			this.picForm.Size = new System.Drawing.Size(16, 16);
			this.picForm.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.picForm.TabIndex = 0;
			this.picForm.TabStop = false;
			// 
			// picString
			// 
			this.picString.Image = ((System.Drawing.Image)(resources.GetObject("picString.Image")));
			this.picString.Location = new System.Drawing.Point(56, 24);
			this.picString.Name = "picString";
			this.picString.Size = new System.Drawing.Size(16, 16);
			this.picString.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.picString.TabIndex = 1;
			this.picString.TabStop = false;
			// 
			// picMenu
			// 
			this.picMenu.Image = ((System.Drawing.Image)(resources.GetObject("picMenu.Image")));
			this.picMenu.Location = new System.Drawing.Point(88, 24);
			this.picMenu.Name = "picMenu";
			this.picMenu.Size = new System.Drawing.Size(16, 16);
			this.picMenu.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.picMenu.TabIndex = 2;
			this.picMenu.TabStop = false;
			// 
			// picDBTR
			// 
			this.picDBTR.Image = ((System.Drawing.Image)(resources.GetObject("picDBTR.Image")));
			this.picDBTR.Location = new System.Drawing.Point(120, 24);
			this.picDBTR.Name = "picDBTR";
			this.picDBTR.Size = new System.Drawing.Size(16, 16);
			this.picDBTR.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.picDBTR.TabIndex = 3;
			this.picDBTR.TabStop = false;
			// 
			// picDropDown
			// 
			this.picDropDown.Image = ((System.Drawing.Image)(resources.GetObject("picDropDown.Image")));
			this.picDropDown.Location = new System.Drawing.Point(152, 24);
			this.picDropDown.Name = "picDropDown";
			this.picDropDown.Size = new System.Drawing.Size(16, 16);
			this.picDropDown.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.picDropDown.TabIndex = 4;
			this.picDropDown.TabStop = false;
			// 
			// FRMRES
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(292, 266);
			this.Controls.Add(this.picDropDown);
			this.Controls.Add(this.picDBTR);
			this.Controls.Add(this.picMenu);
			this.Controls.Add(this.picString);
			this.Controls.Add(this.picForm);
			this.Name = "FRMRES";
			this.ShowInTaskbar = false;
			this.Text = "Resources-CyvoLix";
			this.ResumeLayout(false);
		}
	}
}
