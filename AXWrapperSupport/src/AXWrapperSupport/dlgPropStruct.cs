/*
 * Lists the settable members of one object in a two-column grid and lets the user edit them.
 * LoadData reflects public fields and writable properties into ValueMember wrappers, one per table
 * row, so a row number doubles as an array index. Selecting a value cell lays the overlay text box
 * and/or "..." button over it according to the wrapper's UseInPlaceEdit and UseButton. Edits
 * change the wrapper, and its DataString is copied back into the table. OK writes every wrapper
 * into objRet through GiveValue.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

using CyvoLix;

namespace AXWrapperSupport
{
	public class dlgPropStruct : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblName;
		private System.Windows.Forms.Button btOK;
		private System.Windows.Forms.Button btCancel;
		private System.Windows.Forms.DataGrid dg;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private System.Data.DataSet ds = new System.Data.DataSet("dsValues");
		public object objRet=null;
		/// <summary>
		/// Wrappers in row order; table row i shows dataMember[i].
		/// </summary>
		private ValueMember [] dataMember=null;
		private System.Windows.Forms.TextBox txtEdit = null;
		private System.Windows.Forms.Button btEdit = null;

		public dlgPropStruct()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			this.txtEdit = new TextBox();
			this.txtEdit.Visible = false;
			// Hosted by the grid, so the grid-relative rectangles from GetCellBounds place the
			// overlays directly.
			this.dg.Controls.Add(this.txtEdit);
			this.txtEdit.TextChanged += new EventHandler(this.txtEdit_TextChanged);
			this.btEdit = new Button();
			this.btEdit.Visible = false;
			this.btEdit.Text = "...";
			this.dg.Controls.Add(this.btEdit);
			this.btEdit.Click += new EventHandler(this.btEdit_Click);

			// set ds
			this.ds.Tables.Clear();
			DataTable dt = this.ds.Tables.Add("tblValues");
			this.ds.Tables[0].Columns.Add(); 
			this.ds.Tables[0].Columns.Add();
			this.ds.Tables[0].Columns[0].Caption = "";
			this.ds.Tables[0].Columns[0].ColumnName = "DataName";
			this.ds.Tables[0].Columns[0].DataType = typeof(string);
			this.ds.Tables[0].Columns[0].MaxLength = 30;
			this.ds.Tables[0].Columns[1].Caption = "Data Values";
			this.ds.Tables[0].Columns[1].ColumnName = "DataValue";
			this.ds.Tables[0].Columns[1].DataType = typeof(string);
			this.ds.Tables[0].Columns[1].MaxLength = 130;
			DataGridColumnStyle dgctxt;
			DataGridTableStyle dgts = new DataGridTableStyle();
			dgts.MappingName = "tblValues";
			dgctxt = new DataGridTextBoxColumn();
			dgctxt.MappingName = this.ds.Tables[0].Columns[0].ColumnName;
			dgctxt.HeaderText = this.ds.Tables[0].Columns[0].Caption;
			dgctxt.Width = 60;
			// Both columns are read-only; values change only through the overlays, which write the
			// table themselves.
			dgctxt.ReadOnly = true;
			dgts.GridColumnStyles.Add(dgctxt);
			dgctxt = new DataGridTextBoxColumn();
			dgctxt.MappingName = this.ds.Tables[0].Columns[1].ColumnName;
			dgctxt.HeaderText = this.ds.Tables[0].Columns[1].Caption;
			dgctxt.Width = this.dg.Width - 120;
			dgctxt.ReadOnly = true;
			dgts.GridColumnStyles.Add(dgctxt);
			this.dg.TableStyles.Clear();
			this.dg.TableStyles.Add(dgts);
			this.dg.SetDataBinding(this.ds, "tblValues");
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
			this.lblName = new System.Windows.Forms.Label();
			this.dg = new System.Windows.Forms.DataGrid();
			this.btOK = new System.Windows.Forms.Button();
			this.btCancel = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.dg)).BeginInit();
			this.SuspendLayout();
			// 
			// lblName
			// 
			this.lblName.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblName.ForeColor = System.Drawing.SystemColors.Desktop;
			this.lblName.Location = new System.Drawing.Point(16, 16);
			this.lblName.Name = "lblName";
			this.lblName.Size = new System.Drawing.Size(264, 23);
			this.lblName.TabIndex = 0;
			this.lblName.Text = "Data Name";
			this.lblName.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// dg
			// 
			this.dg.CaptionVisible = false;
			this.dg.DataMember = "";
			this.dg.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.dg.Location = new System.Drawing.Point(8, 48);
			this.dg.Name = "dg";
			this.dg.Size = new System.Drawing.Size(272, 200);
			this.dg.TabIndex = 1;
			this.dg.CurrentCellChanged += new System.EventHandler(this.dg_CurrentCellChanged);
			// 
			// btOK
			// 
			this.btOK.Location = new System.Drawing.Point(120, 264);
			this.btOK.Name = "btOK";
			this.btOK.TabIndex = 2;
			this.btOK.Text = "OK";
			this.btOK.Click += new System.EventHandler(this.btOK_Click);
			// 
			// btCancel
			// 
			this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btCancel.Location = new System.Drawing.Point(200, 264);
			this.btCancel.Name = "btCancel";
			this.btCancel.TabIndex = 3;
			this.btCancel.Text = "Cancel";
			// 
			// dlgPropStruct
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(292, 296);
			this.Controls.Add(this.btCancel);
			this.Controls.Add(this.btOK);
			this.Controls.Add(this.dg);
			this.Controls.Add(this.lblName);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "dlgPropStruct";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Set Value";
			this.Resize += new EventHandler(this.dlgPropStruct_Resize);
			((System.ComponentModel.ISupportInitialize)(this.dg)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// Types on hasNextLevel's current search path; static, so every dialog instance shares it.
		/// </summary>
		public static Type [] typesUsed = null;
		/// <summary>
		/// Exact type match only; a subclass of a listed type does not count.
		/// </summary>
		private bool checkTypeUsed(Type tp)
		{
			if(typesUsed!=null)
			{
				for(int i=0; i<typesUsed.Length; i++)
				{
					if(typesUsed[i]==tp)
						return true;
				}
			}
			return false;
		}
		private bool isTypeUsed(Type tp)
		{
			int n;
			bool bExist=false;
			if(typesUsed==null)
			{
				n = 0;
				typesUsed = new Type[1];
			}
			else
			{
				n = typesUsed.Length;
				Type [] newarray = new Type[n+1];
				for(int i=0; i<n; i++)
				{
					if(typesUsed[i].Equals(tp))
					{
						bExist = true;
					}
					else if (tp.IsSubclassOf(typesUsed[i]))
					{
						bExist = true;
					}
					if(bExist)
						break;
					newarray[i] = typesUsed[i];
				}
				if(!bExist)
				{
					typesUsed = newarray;
					typesUsed[n] = tp;
				}
			}
			return bExist;
		}

		/// <summary>
		/// True when tp has a public field or writable property whose type is a base type or leads
		/// through further members to one. A type whose only field has its own type finds that type
		/// already listed, skips it and returns false. The finally block restores the list on every
		/// return.
		/// </summary>
		private bool hasNextLevel(Type tp)
		{
			// tp is listed while its members are searched, so a member type that leads back to
			// it is not searched again; the list is restored afterwards.
			Type [] saved = typesUsed;
			int nSaved = saved==null ? 0 : saved.Length;
			Type [] grown = new Type[nSaved+1];
			if(nSaved>0)
				Array.Copy(saved, grown, nSaved);
			grown[nSaved] = tp;
			typesUsed = grown;
			try
			{
			MemberInfo [] meifs = tp.GetMembers();
			if(meifs!=null && meifs.Length>0)
			{
				for (int i=0; i<meifs.Length; i++)
				{
					if(meifs[i].MemberType==MemberTypes.Field)
					{
						FieldInfo fif = meifs[i] as FieldInfo;
						if(fif!=null)
						{
							if(WrapperUtil.IsBaseType(fif.FieldType))
								return true;
							if(!checkTypeUsed(fif.FieldType))
							{
								if(hasNextLevel(fif.FieldType))
									return true;
							}
						}
					}
					else if(meifs[i].MemberType==MemberTypes.Property)
					{
						PropertyInfo pif = meifs[i] as PropertyInfo;
						if(pif!=null && pif.CanWrite)
						{
							if(WrapperUtil.IsBaseType(pif.PropertyType))
								return true;
							if(!checkTypeUsed(pif.PropertyType))
							{
								if(hasNextLevel(pif.PropertyType))
									return true;
							}
						}
					}
				}
			}
			return false;
			}
			finally
			{
				typesUsed = saved;
			}
		}

		/// <summary>
		/// val must not be null, since its runtime type drives the reflection, and a base-type val
		/// throws.
		/// </summary>
		public void LoadData(string name, object val)
		{
			this.lblName.Text = name;
			this.objRet = val;
			Type tp = objRet.GetType();
			if(WrapperUtil.IsBaseType(tp))
				throw new Exception("Basic type not handled: "+tp.ToString());
			MemberInfo [] meifs = tp.GetMembers();
			object v;
			if(meifs!=null && meifs.Length>0)
			{
				for (int i=0; i<meifs.Length; i++)
				{
					if(meifs[i].MemberType==MemberTypes.Field)
					{
						FieldInfo fif = meifs[i] as FieldInfo;
						if(fif!=null)
						{
							v = fif.GetValue(val);
							// Composite members are listed only when hasNextLevel finds something
							// editable beneath them.
							if(WrapperUtil.IsBaseType(fif.FieldType))
								this.addMember(new BaseMember(fif.FieldType, meifs[i], v));
							else if(!checkTypeUsed(fif.FieldType))
							{
								if(hasNextLevel(fif.FieldType))
									this.addMember(new FieldMember(fif, v));
							}
						}
					}
					else if(meifs[i].MemberType==MemberTypes.Property)
					{
						PropertyInfo pif = meifs[i] as PropertyInfo;
						// Indexers are left out because reading them needs arguments.
						if(pif!=null && pif.CanWrite && pif.CanRead && pif.GetIndexParameters().Length==0)
						{
							v = pif.GetValue(val, new object [] {});
							if(WrapperUtil.IsBaseType(pif.PropertyType))
								this.addMember(new BaseMember(pif.PropertyType, meifs[i], v));
							else if(!checkTypeUsed(pif.PropertyType))
							{
								if(hasNextLevel(pif.PropertyType))
									this.addMember(new PropertyMember(pif, v));
							}
						}
					}
				}
			}
			int n = this.MemberCount;
			// Rows are rebuilt from dataMember in order, which keeps row numbers valid for
			// GetMember.
			this.ds.Tables[0].Rows.Clear();
			for(int i=0; i<n; i++)
			{
				object [] valrow = new object[2];
				valrow[0] = this.dataMember[i].Name;
				valrow[1] = this.dataMember[i].DataString();
				this.ds.Tables[0].Rows.Add(valrow);
			}
		}

		private int MemberCount
		{
			get
			{
				if(this.dataMember==null)
					return 0;
				return this.dataMember.Length;
			}
		}
		/// <summary>
		/// Out-of-range indexes give null instead of throwing.
		/// </summary>
		private ValueMember GetMember(int i)
		{
			if(i>=0 && i<this.MemberCount)
				return dataMember[i];
			return null;
		}
		/// <summary>
		/// Grows the array by one: with 2 members, a 3-slot array gets the 2 copied and v at index
		/// 2.
		/// </summary>
		private void addMember(ValueMember v)
		{
			int n;
			if(this.dataMember==null)
			{
				n = 0;
				this.dataMember = new ValueMember[1];
			}
			else
			{
				n = this.dataMember.Length;
				ValueMember [] newarray = new ValueMember [n+1];
				for(int i=0; i<n; i++)
					newarray[i] = this.dataMember[i];
				this.dataMember = newarray;
			}
			this.dataMember[n] = v;
		}

		private void dg_CurrentCellChanged(object sender, System.EventArgs e)
		{
			// on current cell change
			this.txtEdit.Visible = false;
			this.btEdit.Visible = false;
			if(this.dg.CurrentCell.RowNumber>=0)
			{
				if(this.dg.CurrentCell.ColumnNumber == 1)
				{
					Rectangle rWhole = this.dg.GetCellBounds(this.dg.CurrentCell);
					ValueMember vm = this.GetMember(this.dg.CurrentCell.RowNumber);
					if(vm==null)
						return;
					if(vm.UseButton && vm.UseInPlaceEdit)
					{
						this.btEdit.Height = rWhole.Height;
						this.btEdit.Width = rWhole.Height;
						this.btEdit.Top = rWhole.Top;
						// For a 150 by 18 cell the button is 18 wide at left + 132, and the box
						// fills the 132 pixels before it; a cell no wider than the button gives
						// the box width 3.
						this.btEdit.Left = rWhole.Left + rWhole.Width - rWhole.Height;
						this.btEdit.Visible = true;

						this.txtEdit.Location = new Point(rWhole.Left, rWhole.Top);
						int n = rWhole.Width - this.btEdit.Width;
						if(n<=0)
							n = 3;
						this.txtEdit.Size = new Size(n, rWhole.Height);
						// Set while txtEdit is still hidden, so txtEdit_TextChanged ignores it and
						// no conversion runs.
						this.txtEdit.Text = vm.DataString();
						this.txtEdit.Visible = true;
					}
					else if(vm.UseButton)
					{
						this.btEdit.Height = rWhole.Height;
						this.btEdit.Width = rWhole.Height;
						this.btEdit.Top = rWhole.Top;
						this.btEdit.Left = rWhole.Left + rWhole.Width - rWhole.Height;
						this.btEdit.Visible = true;
					}
					else if(vm.UseInPlaceEdit)
					{
						this.txtEdit.Location = new Point(rWhole.Left, rWhole.Top);
						this.txtEdit.Size = new Size(rWhole.Width, rWhole.Height);
						this.txtEdit.Text = vm.DataString();
						this.txtEdit.Visible = true;
					}
				}
			}
		}

		private void btEdit_Click(object sender, EventArgs e)
		{
			if(this.dg.CurrentCell.RowNumber>=0)
			{
				if(this.dg.CurrentCell.ColumnNumber == 1)
				{
					ValueMember vm = this.GetMember(this.dg.CurrentCell.RowNumber);
					if(vm.ShowDialogue(this))
					{
						string s = vm.DataString();
						this.ds.Tables[0].Rows[this.dg.CurrentCell.RowNumber][1] = s;
						// Hidden while refreshed so txtEdit_TextChanged does not feed the new text
						// back through SetData.
						if(this.txtEdit.Visible)
						{
							this.txtEdit.Visible = false;
							this.txtEdit.Text = s;
							this.txtEdit.Visible = true;
						}
					}
				}
			}
		}

		private void txtEdit_TextChanged(object sender, EventArgs e)
		{
			if(this.txtEdit.Visible)
			{
				if(this.dg.CurrentCell.RowNumber>=0)
				{
					if(this.dg.CurrentCell.ColumnNumber == 1)
					{
						ValueMember vm = this.GetMember(this.dg.CurrentCell.RowNumber);
						// Each keystroke converts through SetData; the cell shows the converted
						// value while the box keeps what was typed.
						vm.SetData(this.txtEdit.Text);
						this.ds.Tables[0].Rows[this.dg.CurrentCell.RowNumber][1] = vm.DataString();
					}
				}
			}
		}

		private void btOK_Click(object sender, System.EventArgs e)
		{
			// Every member is written back, edited or not; callers read the result from objRet.
			int n = this.MemberCount;
			for(int i=0; i<n; i++)
			{
				this.dataMember[i].GiveValue(this.objRet);
			}
			this.DialogResult = DialogResult.OK;
			this.Close();
		}

		private void dlgPropStruct_Resize(object sender, System.EventArgs e)
		{
			// Mirrors the left margin on the right and right-aligns the buttons with a 5-pixel
			// gap; at 292 wide with left 8 the grid becomes 276.
			int n = this.ClientSize.Width - this.dg.Left*2;
			if(n>10)
			{
				this.dg.Width = n;
				this.btCancel.Left = this.dg.Left+this.dg.Width-this.btCancel.Width;
				this.btOK.Left = this.btCancel.Left-5-this.btOK.Width;
			}
			// Leaves 20 pixels plus a button height under the grid and puts the buttons 10 pixels
			// below it.
			n = this.ClientSize.Height - this.dg.Top-20-this.btOK.Height;
			if(n>30)
			{
				this.dg.Height = n;
				this.btOK.Top = this.dg.Top + n + 10;	// dg bottom
				this.btCancel.Top = this.btOK.Top;
			}
		}

	}
}
