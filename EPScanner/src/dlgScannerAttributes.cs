using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using CyvoLix;

namespace EPScanner
{
	/// <summary>
	/// Summary description for dgScannerAttributes.
	/// </summary>
	public class dlgScannerAttributes : System.Windows.Forms.Form
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Read by PropScannerAttributesDesc once the dialog closes with OK, and used as the new
		/// property value.
		/// </summary>
		public ScannerAttributes objRet=null;
		public dlgScannerAttributes()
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
			// Components are released only on an explicit Dispose; base.Dispose runs in both
			// cases.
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
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(292, 266);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "dlgScannerAttributes";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Scanner Attributes";

		}
		#endregion

		/// <summary>
		/// Receives the current attributes and the scanner's limits before the dialog is shown.
		/// </summary>
		public void LoadData(ScannerAttributes data, ScannerCapability cap)
		{
		}
	}
}
