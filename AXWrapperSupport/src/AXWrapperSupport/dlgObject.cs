/*
 * Small dialog that edits one value as text or marks it as having no value. LoadData fills the
 * controls before the dialog is shown. After OK, objRet holds the typed string or Missing.Value;
 * after Cancel it keeps the loaded value.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

using CyvoLix;

namespace AXWrapperSupport
{
	public class dlgObject : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox txtValue;
		private System.Windows.Forms.CheckBox chkNoValue;
		private System.Windows.Forms.Button btOK;
		private System.Windows.Forms.Button btCancel;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		public object objRet=null;

		public dlgObject()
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
			this.label1 = new System.Windows.Forms.Label();
			this.txtValue = new System.Windows.Forms.TextBox();
			this.chkNoValue = new System.Windows.Forms.CheckBox();
			this.btOK = new System.Windows.Forms.Button();
			this.btCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(16, 24);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(36, 16);
			this.label1.TabIndex = 0;
			this.label1.Text = "Value:";
			// 
			// txtValue
			// 
			this.txtValue.Location = new System.Drawing.Point(72, 24);
			this.txtValue.Name = "txtValue";
			this.txtValue.Size = new System.Drawing.Size(240, 20);
			this.txtValue.TabIndex = 1;
			this.txtValue.Text = "";
			// 
			// chkNoValue
			// 
			this.chkNoValue.Location = new System.Drawing.Point(72, 64);
			this.chkNoValue.Name = "chkNoValue";
			this.chkNoValue.TabIndex = 2;
			this.chkNoValue.Text = "No value";
			this.chkNoValue.CheckedChanged += new System.EventHandler(this.chkNoValue_CheckedChanged);
			// 
			// btOK
			// 
			this.btOK.Location = new System.Drawing.Point(128, 112);
			this.btOK.Name = "btOK";
			this.btOK.TabIndex = 3;
			this.btOK.Text = "OK";
			this.btOK.Click += new System.EventHandler(this.btOK_Click);
			// 
			// btCancel
			// 
			this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btCancel.Location = new System.Drawing.Point(216, 112);
			this.btCancel.Name = "btCancel";
			this.btCancel.TabIndex = 4;
			this.btCancel.Text = "Cancel";
			// 
			// dlgObject
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(354, 152);
			this.Controls.Add(this.btCancel);
			this.Controls.Add(this.btOK);
			this.Controls.Add(this.chkNoValue);
			this.Controls.Add(this.txtValue);
			this.Controls.Add(this.label1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "dlgObject";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Choose object value";
			this.ResumeLayout(false);
		}
		#endregion

		public void LoadData(object v)
		{
			this.objRet = v;
			this.txtValue.Text = CyvoLix.clsProperty.ToString(v);
			// Setting Checked raises CheckedChanged, which makes the text box read-only when
			// Missing was loaded.
			this.chkNoValue.Checked = v is Missing;
		}

		private void chkNoValue_CheckedChanged(object sender, System.EventArgs e)
		{
			this.txtValue.ReadOnly = this.chkNoValue.Checked;
		}

		private void btOK_Click(object sender, System.EventArgs e)
		{
			// The result is the raw string; it is not converted back to the loaded value's type.
			if(this.chkNoValue.Checked)
				this.objRet = Missing.Value;
			else
				this.objRet = this.txtValue.Text;
			this.DialogResult = DialogResult.OK;
			this.Close();
		}



	}
}
