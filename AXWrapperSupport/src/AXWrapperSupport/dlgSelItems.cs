/*
 * Selection step of a wizard: the caller sets a title, adds ValueMember items to a checked list,
 * and shows the dialog. Next copies the checked items into objRet in list order and closes with
 * OK. Back closes with Retry and Cancel closes with Cancel, and both leave objRet as it was.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace AXWrapperSupport
{
	public class dlgSelItems : System.Windows.Forms.Form
	{
		private System.Windows.Forms.CheckedListBox checkedListBox1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label lblTitle;
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.Button btCancel;
		private System.Windows.Forms.Button btNext;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Button btBack;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Result of the last Next click. It starts as an empty array, so a fresh dialog closed
		/// with Back or Cancel reports zero items.
		/// </summary>
		public ValueMember[] objRet=new ValueMember[0];
		public dlgSelItems()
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(dlgSelItems));
			this.checkedListBox1 = new System.Windows.Forms.CheckedListBox();
			this.label1 = new System.Windows.Forms.Label();
			this.lblTitle = new System.Windows.Forms.Label();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.btCancel = new System.Windows.Forms.Button();
			this.btNext = new System.Windows.Forms.Button();
			this.label3 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.btBack = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// checkedListBox1
			// 
			this.checkedListBox1.Location = new System.Drawing.Point(8, 176);
			this.checkedListBox1.Name = "checkedListBox1";
			this.checkedListBox1.Size = new System.Drawing.Size(536, 169);
			this.checkedListBox1.TabIndex = 0;
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(16, 144);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(496, 24);
			this.label1.TabIndex = 1;
			this.label1.Text = "Uncheck those items you do not need. Click OK when you are done.";
			// 
			// lblTitle
			// 
			this.lblTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblTitle.ForeColor = System.Drawing.SystemColors.Highlight;
			this.lblTitle.Location = new System.Drawing.Point(16, 104);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Size = new System.Drawing.Size(320, 23);
			this.lblTitle.TabIndex = 3;
			this.lblTitle.Text = "Select Properties to be exposed";
			// 
			// pictureBox1
			// 
			this.pictureBox1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
			this.pictureBox1.Location = new System.Drawing.Point(0, 0);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(561, 92);
			this.pictureBox1.TabIndex = 4;
			this.pictureBox1.TabStop = false;
			// 
			// btCancel
			// 
			this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btCancel.Location = new System.Drawing.Point(448, 400);
			this.btCancel.Name = "btCancel";
			this.btCancel.TabIndex = 17;
			this.btCancel.Text = "&Cancel";
			// 
			// btNext
			// 
			this.btNext.Location = new System.Drawing.Point(312, 400);
			this.btNext.Name = "btNext";
			this.btNext.TabIndex = 16;
			this.btNext.Text = "&Next";
			this.btNext.Click += new System.EventHandler(this.btNext_Click);
			// 
			// label3
			// 
			this.label3.BackColor = System.Drawing.Color.DimGray;
			this.label3.Location = new System.Drawing.Point(0, 361);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(568, 2);
			this.label3.TabIndex = 15;
			// 
			// label4
			// 
			this.label4.BackColor = System.Drawing.Color.White;
			this.label4.Location = new System.Drawing.Point(0, 360);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(568, 1);
			this.label4.TabIndex = 14;
			// 
			// btBack
			// 
			this.btBack.DialogResult = System.Windows.Forms.DialogResult.Retry;
			this.btBack.Location = new System.Drawing.Point(224, 400);
			this.btBack.Name = "btBack";
			this.btBack.TabIndex = 13;
			this.btBack.Text = "&Back";
			// 
			// dlgSelItems
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(562, 466);
			this.ControlBox = false;
			this.Controls.Add(this.btCancel);
			this.Controls.Add(this.btNext);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.btBack);
			this.Controls.Add(this.pictureBox1);
			this.Controls.Add(this.lblTitle);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.checkedListBox1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(568, 472);
			this.Name = "dlgSelItems";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Select Items";
			this.Resize += new System.EventHandler(this.dlgSelItems_Resize);
			this.ResumeLayout(false);

		}
		#endregion
		private void dlgSelItems_Resize(object sender, System.EventArgs e)
		{
		}

		
		public void SetTitle(string s)
		{
			lblTitle.Text=s;
		}
		
		/// <summary>
		/// The item's initial check state comes from the member's own DefaultSupport.
		/// </summary>
		public void SetItem(ValueMember v)
		{
			checkedListBox1.Items.Add(v, v.DefaultSupport());
		}

		public void SetItem(ValueMember v, bool bCheck)
		{
			checkedListBox1.Items.Add(v, bCheck);
		}

		/// <summary>
		/// Counts results whose runtime type is exactly tp; subclasses of tp are not counted.
		/// </summary>
		public int GetCount(Type tp)
		{
			int nCount=0;
			if(objRet!=null)
			{
				for(int i=0;i<objRet.Length;i++)
				{
					if(tp.Equals(objRet[i].GetType()))
						nCount++;
				}
			}
			return nCount;
		}
		/// <summary>
		/// The first pass sizes the array to the number of checked items and the second pass fills
		/// it. The cast holds because SetItem only adds ValueMember objects.
		/// </summary>
		private void btOKClick()
		{
			int nCount=0;
			for(int i=0;i<checkedListBox1.Items.Count;i++)
			{
				if(checkedListBox1.GetItemChecked(i))
					nCount++;
			}
			objRet=new ValueMember[nCount];
			nCount=0;
			for(int i=0;i<checkedListBox1.Items.Count;i++)
			{
				if(checkedListBox1.GetItemChecked(i))
				{
					objRet[nCount]=(ValueMember)checkedListBox1.Items[i];
					nCount++;
				}
			}
			DialogResult = DialogResult.OK;
			Close();
		}
		private void btNext_Click(object sender, System.EventArgs e)
		{
			btOKClick();
		}

	}
}
