/*
 * A small fixed-border form without a control box shows one auto-sized picture box, whose image is
 * loaded during construction from another type's resource set.
 */
namespace EPWMP10{
    using System.Drawing;
    using System.ComponentModel;
    using System.Windows.Forms;
    
    public class FRMRESwmp : System.Windows.Forms.Form{
        private System.Windows.Forms.PictureBox picWMP10;
        
        public FRMRESwmp(){
            InitializeComponent();
        }
        protected override void Dispose( bool disposing ){
            // The base call also disposes the child controls, including the picture box.
            base.Dispose( disposing );
        }
        
        #region Windows Form Designer generated code
        /// <summary>
        /// Images come from the CyvoLix.FRMRES resource set, so "picWMP10.Image" must exist there
        /// or GetObject returns null.
        /// </summary>
        private void InitializeComponent(){
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(CyvoLix.FRMRES));
            this.picWMP10 = new System.Windows.Forms.PictureBox();
            this.SuspendLayout();
            // 
            // picWMP10
            // 
            this.picWMP10.Image = ((System.Drawing.Image)(resources.GetObject("picWMP10.Image")));
            this.picWMP10.Location = new System.Drawing.Point(32, 24);
            this.picWMP10.Name = "picWMP10";
            this.picWMP10.Size = new System.Drawing.Size(36, 38);
            this.picWMP10.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.picWMP10.TabIndex = 0;
            this.picWMP10.TabStop = false;
            // 
            // FRMRES
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(16, 16);
            this.ControlBox = false;
            this.Controls.Add(this.picWMP10);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.Name = "FRMRES";
            this.Text = "FRMRES";
            this.ResumeLayout(false);
        }
        #endregion
    }
}
