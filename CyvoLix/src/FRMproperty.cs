/*
 * Shows the properties and events of one performer at a time in a tool window, with a description
 * box and a draggable horizontal splitter. addPerformers fills cbxPerformers from an EPForm: the
 * form, its controls (recursing only into container designers) and its non-visual Children.
 * Picking an entry in the combo sends it through setCurPerformer to both lstProperty and lstEvent
 * and selects it in the form's designer. bDisablePerformerChange stops that routing while the
 * combo is being filled or a collection entry is removed. The splitter is a child
 * FRMVerticalTransparent; dragging it resizes the list and the description box.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace CyvoLix
{
	public class FRMproperty : System.Windows.Forms.Form
	{
		private System.Windows.Forms.TextBox txtDesc;
	    public clsPropertyWnd lstProperty;
		private clsPerformerCombo cbxPerformers;
		private System.Windows.Forms.PictureBox picEvent;
		private System.Windows.Forms.PictureBox picProperty;
		private System.Windows.Forms.PictureBox picEvent_Active;
		private System.Windows.Forms.PictureBox picProperty_active;
		private clsEventWnd lstEvent;

		public event EventHandler OnRequestRefreshSelections;
		/// <summary>
		/// Holds the one handler now subscribed to OnRequestRefreshSelections, so setOwner can
		/// detach it before attaching a new one.
		/// </summary>
		private EventHandler curHDref = null;

		// will not refresh selection on change selected performer if this variable is set to false
		public bool bDisablePerformerChange = false;

		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Mouse position inside the splitter when a drag starts; only y0 is used to compute
		/// movement.
		/// </summary>
		private int x0 = 0;
		private int y0 = 0;
	
		private FRMVerticalTransparent frmHSplit = null;
		/// <summary>
		/// True from the first left-button move over the splitter until mouse up.
		/// </summary>
		private bool bSpliting = false;

		public FRMproperty()
		{
			InitializeComponent();
			this.ShowInTaskbar = false;

			// The splitter is a non-top-level form parented to this window, 5 pixels tall and the
			// same colour as the background, so it is hidden until dragged.
			frmHSplit = new FRMVerticalTransparent();
			frmHSplit.TopLevel = false;
			frmHSplit.Parent = this;
			frmHSplit.BackColor = this.BackColor;
			frmHSplit.Show();
			frmHSplit.Left = 0;
			frmHSplit.Height = 5;
			frmHSplit.MouseMove += new System.Windows.Forms.MouseEventHandler(this.HSplitMouseMove);
			frmHSplit.MouseUp += new System.Windows.Forms.MouseEventHandler(this.HSplitMouseUp);

			// Runs the layout once so the splitter, lists and description box get their positions
			// before the first display.
			FRMproperty_Resize(this, null);

			this.Text = clsAppGlobals.objUIText.GetText(ep.objMsg, 31); // "Properties"
		}

		protected override void Dispose( bool disposing )
		{
			try{
				if( disposing )
				{
					if(components != null)
					{
						components.Dispose();
					}
				}
				base.Dispose( disposing );
			}
			catch
			{ // allows the designer to be closed and reopened again
			}
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FRMproperty));
			this.lstProperty = new clsPropertyWnd();
			this.picEvent = new System.Windows.Forms.PictureBox();
			this.picProperty = new System.Windows.Forms.PictureBox();
			this.txtDesc = new System.Windows.Forms.TextBox();
			this.cbxPerformers = new clsPerformerCombo();
			this.picEvent_Active = new System.Windows.Forms.PictureBox();
			this.picProperty_active = new System.Windows.Forms.PictureBox();
			this.lstEvent = new clsEventWnd();
			this.SuspendLayout();
			// 
			// lstProperty
			// 
			this.lstProperty.BackColor = System.Drawing.Color.WhiteSmoke;
			this.lstProperty.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.lstProperty.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.lstProperty.IntegralHeight = false;
			this.lstProperty.ItemHeight = 15;
			this.lstProperty.Location = new System.Drawing.Point(0, 48);
			this.lstProperty.Name = "lstProperty";
			this.lstProperty.Size = new System.Drawing.Size(296, 152);
			this.lstProperty.TabIndex = 7;
			this.lstProperty.SelectedIndexChanged += new System.EventHandler(this.lstProperty_SelectedIndexChanged);
			this.lstProperty.OnReloadPerformer += new System.EventHandler(this.lstProperty_OnReloadPerformer);
			// 
			// picEvent
			// 
			this.picEvent.Image = ((System.Drawing.Image)(resources.GetObject("picEvent.Image")));
			this.picEvent.Location = new System.Drawing.Point(40, 24);
			this.picEvent.Name = "picEvent";
			this.picEvent.Size = new System.Drawing.Size(24, 24);
			this.picEvent.TabIndex = 2;
			this.picEvent.TabStop = false;
			this.picEvent.Click += new System.EventHandler(this.picEvent_Click);
			// 
			// picProperty
			// 
			this.picProperty.Image = ((System.Drawing.Image)(resources.GetObject("picProperty.Image")));
			this.picProperty.Location = new System.Drawing.Point(8, 24);
			this.picProperty.Name = "picProperty";
			this.picProperty.Size = new System.Drawing.Size(24, 24);
			this.picProperty.TabIndex = 1;
			this.picProperty.TabStop = false;
			this.picProperty.Visible = false;
			this.picProperty.Click += new System.EventHandler(this.picProperty_Click);
			// 
			// txtDesc
			// 
			this.txtDesc.AutoSize = false;
			this.txtDesc.BackColor = System.Drawing.SystemColors.InactiveBorder;
			this.txtDesc.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtDesc.CausesValidation = false;
			this.txtDesc.Location = new System.Drawing.Point(0, 208);
			this.txtDesc.Multiline = true;
			this.txtDesc.Name = "txtDesc";
			this.txtDesc.ReadOnly = true;
			this.txtDesc.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.txtDesc.Size = new System.Drawing.Size(296, 80);
			this.txtDesc.TabIndex = 6;
			this.txtDesc.Text = "";
			// 
			// cbxPerformers
			// 
			this.cbxPerformers.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.cbxPerformers.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbxPerformers.DropDownWidth = 296;
			this.cbxPerformers.ItemHeight = 15;
			this.cbxPerformers.Location = new System.Drawing.Point(0, 0);
			this.cbxPerformers.Name = "cbxPerformers";
			this.cbxPerformers.Size = new System.Drawing.Size(296, 21);
			this.cbxPerformers.TabIndex = 0;
			this.cbxPerformers.SelectedIndexChanged += new System.EventHandler(this.cbxPerformers_SelectedIndexChanged);
			// 
			// picEvent_Active
			// 
			this.picEvent_Active.Image = ((System.Drawing.Image)(resources.GetObject("picEvent_Active.Image")));
			this.picEvent_Active.Location = new System.Drawing.Point(40, 24);
			this.picEvent_Active.Name = "picEvent_Active";
			this.picEvent_Active.Size = new System.Drawing.Size(17, 18);
			this.picEvent_Active.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.picEvent_Active.TabIndex = 8;
			this.picEvent_Active.TabStop = false;
			this.picEvent_Active.Visible = false;
			// 
			// picProperty_active
			// 
			this.picProperty_active.Image = ((System.Drawing.Image)(resources.GetObject("picProperty_active.Image")));
			this.picProperty_active.Location = new System.Drawing.Point(8, 24);
			this.picProperty_active.Name = "picProperty_active";
			this.picProperty_active.Size = new System.Drawing.Size(19, 18);
			this.picProperty_active.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.picProperty_active.TabIndex = 9;
			this.picProperty_active.TabStop = false;
			// 
			// lstEvent
			// 
			this.lstEvent.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.lstEvent.Font = new System.Drawing.Font("Times New Roman", 8F);
			this.lstEvent.IntegralHeight = false;
			this.lstEvent.ItemHeight = 18;
			this.lstEvent.Location = new System.Drawing.Point(64, 104);
			this.lstEvent.Name = "lstEvent";
			this.lstEvent.Size = new System.Drawing.Size(184, 95);
			this.lstEvent.TabIndex = 10;
			this.lstEvent.Visible = false;
			this.lstEvent.SelectedIndexChanged += new System.EventHandler(this.lstEvent_SelectedIndexChanged);
			// 
			// FRMproperty
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(296, 313);
			this.Controls.Add(this.lstEvent);
			this.Controls.Add(this.picProperty_active);
			this.Controls.Add(this.picEvent_Active);
			this.Controls.Add(this.txtDesc);
			this.Controls.Add(this.cbxPerformers);
			this.Controls.Add(this.lstProperty);
			this.Controls.Add(this.picEvent);
			this.Controls.Add(this.picProperty);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			this.Name = "FRMproperty";
			this.ShowInTaskbar = false;
			this.Text = "Properties";
			this.Resize += new System.EventHandler(this.FRMproperty_Resize);
			this.ResumeLayout(false);
		}
		#endregion

		///////////////////////////////////////////////
		// public interface
		///////////////////////////////////////////////
		public void resetAll()
		{
			if (cbxPerformers != null)
			{
				// Clears the selection on the first EPForm that has a designer. Items that are not
				// EPForm throw on the cast and are skipped by the catch. Afterwards both lists and
				// the combo are emptied.
				int id = 0;
				for (; id < cbxPerformers.Items.Count; id ++)
				{
					try
					{
						EPForm frm = (EPForm) cbxPerformers.Items[id];
						if (frm != null)
						{
							if (frm.designer != null)
							{
								frm.designer.clearControlSelection();
								break;
							}
						}
					}
					catch
					{
					}
				}
			}
			
			if (lstProperty != null)
				lstProperty.removePerformer();
			if (lstEvent != null)
				lstEvent.RemovePerformer();
			
			if (cbxPerformers != null)
				cbxPerformers.removeAllPerformers();

		}

		public void setOwner(EPSelectChangeEvent eh, EventHandler eh2)
		{
			// Only one handler stays subscribed, so calling this again replaces the previous owner
			// rather than adding to it.
			if (curHDref != null)
			{
				this.OnRequestRefreshSelections -= curHDref;
				curHDref = null;
			}

			curHDref = eh2;

			this.OnRequestRefreshSelections += curHDref;
		}

		public void requestSelectionRefresh()
		{
			if (OnRequestRefreshSelections != null)
				OnRequestRefreshSelections(this, null);
		}

		// add performer and set active to that property 
		public void addPerformer(IPerformer p)
		{
			// Shows p in both lists directly, without relying on the combo's SelectedIndexChanged.
			cbxPerformers.addPerformer( p, true);
			setCurPerformer(p);
		}

		public void removePerformer(IPerformer p)
		{
			cbxPerformers.Items.Remove(p);
			// Each list is cleared only if it is currently showing p.
			if (lstProperty.objPerformer == p)
				lstProperty.removePerformer();
			if (lstEvent.objPerformer == p)
				lstEvent.RemovePerformer();
		}
		private void OnAddControls(System.Windows.Forms.Control ctrl)
		{
			// Adds the control if it is a performer. Its children are visited only when it is a
			// designer reporting IsContainer. For example, a container panel holding two buttons
			// adds the panel and both buttons.
			IPerformer p = ctrl as IPerformer;
			if (p != null)
				cbxPerformers.addPerformer(p, false);

			IEPUIDesigner f = ctrl as IEPUIDesigner;
			if ((f != null) && (f.IsContainer))
				for (int i = 0; i < ctrl.Controls.Count; i ++)
					OnAddControls(ctrl.Controls[i]);

			
		}

		public void addPerformers(EPForm frm)
		{
			// The previous flag value is saved and restored, so a caller that already suppressed
			// selection changes keeps it suppressed after this returns.
			bool bDisablePerChange = bDisablePerformerChange;
			bDisablePerformerChange = true;

			cbxPerformers.addPerformer(frm, false);

			// loop through all controls including children
			int id;
			for (id = 0; id < frm .Controls.Count; id ++)
			{
				try
				{
					// A control that throws is skipped, and the remaining controls are still
					// added.
					OnAddControls(frm.Controls[id]);
				}
				catch
				{
				}
			}

			 // add non-visual items
			IPerformer[] pfs = frm.Children;
			if (pfs != null)
			{
				for (int i = 0; i < pfs.Length; i ++ )
				{
					try
					{
						cbxPerformers.addPerformer(pfs[i], false);
					}
					catch
					{
					}
				}
			}
		
			// The form itself is shown once all its performers are listed.
			setCurPerformer(frm);

			bDisablePerformerChange = bDisablePerChange;

		}

		public bool showPerformer(IPerformer p)
		{
			// When CheckShowPerformer reports false, the combo selection is cleared and p is shown
			// in both lists directly. p is also stored as the combo's ExtraPerformer and the combo
			// is repainted; this case returns false.
			if (!this.cbxPerformers.CheckShowPerformer(p))
			{
				((System.Windows.Forms.ListControl)cbxPerformers).SelectedIndex = -1;
				lstProperty.setPerformer(p);
				lstEvent.setPerformer(p);
				System.Windows.Forms.Application.DoEvents();
				cbxPerformers.ExtraPerformer = p;
				cbxPerformers.Refresh();
				return false;
			}
			return true;
		}

		public void RefreshEvents()
		{
			lstEvent.LoadItems();
		}

		public void RedrawEvents()
		{
			lstEvent.Invalidate();
		}

		public void showPerformer(int index)
		{
			// Out-of-range indexes are ignored. Setting SelectedIndex raises SelectedIndexChanged,
			// which does the routing.
			if ((index >= 0) && (index < cbxPerformers.Items.Count))
				cbxPerformers.SelectedIndex = index;

		}

		public void ForceRefresh()
		{
			// Re-runs the selection handler for the current entry; does nothing when the combo is
			// empty.
			if (cbxPerformers.Items.Count > 0)
				this.cbxPerformers_SelectedIndexChanged(null, null);
		}

		//////////////////////////////////////////////////////////////////
		// private member functions
		//////////////////////////////////////////////////////////////////
		private void cbxPerformers_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (bDisablePerformerChange)
				return;

			if (cbxPerformers.SelectedIndex >= 0)
			{
				// check if the selected item is a performer collection
				clsPerformerCollect mc = cbxPerformers.Items[cbxPerformers.SelectedIndex] as clsPerformerCollect;
				// A collection entry is shown as it is, without touching any designer selection.
				if (mc != null)
				{
					setCurPerformer(mc);
					return;
				}


				// find current form and clear any selections currently
				int id;
				EPForm frm = null;

				// Clears the selection in the first EPForm that has a designer. If none has one,
				// frm keeps the last item's cast result, and the designer checks below skip the
				// selection step.
				for (id = 0; id < cbxPerformers.Items.Count; id ++)
				{
					frm = cbxPerformers.Items[id] as EPForm;
					if (frm != null)
					{
						if (frm.designer != null)
						{
							frm.designer.clearControlSelection ();
							break;
						}
					}
				
				}
				
				// set currently selected item as performer
				IPerformer p = null;
				if (cbxPerformers.SelectedIndex >= 0)
				{
					p = (IPerformer) cbxPerformers.Items[cbxPerformers.SelectedIndex];
					setCurPerformer(p);

					// A Control is selected on the design surface after non-UI windows are hidden.
					// Any other performer is selected in the non-UI component window, which is
					// then shown, and this window is brought in front of it.
					if(p as Control != null)
					{
						if (frm != null)
							if (frm.designer != null)
							{
								if(clsAppGlobals.OnHideAllNonUIWindow != null)
									clsAppGlobals.OnHideAllNonUIWindow(frm);

								frm.designer.setControlSelection(p);
							}
					}
					else
					{
						if (frm != null)
							if (frm.designer != null)
							{
								frm.designer.frmNonUIComponents.SetSelection(p);
								frm.designer.ShowNonUI();
								this.BringToFront();
							}
					}

				}

				int i;
				// After a normal selection, the first collection entry is removed. The flag is
				// raised during the removal so the resulting index change does not re-enter this
				// handler.
				for (i = 0; i < cbxPerformers.Items.Count; i ++)
					if ((mc = cbxPerformers.Items[i] as clsPerformerCollect) != null)
					{
						bDisablePerformerChange = true;
						cbxPerformers.Items.RemoveAt(i);
						clsEPDesignTools.removeCollection(); 
						bDisablePerformerChange = false;
						break;
					}
				

			}
		}

		private void setCurPerformer (IPerformer p)
		{
			// set properties
			lstProperty.setPerformer(p);
			lstEvent.setPerformer(p);
		}

		public bool IsPerformerIn(IPerformer p)
		{
			bool bRet = false;
			
			for (int i = 0; i < cbxPerformers.Items.Count; i ++)
				if (p == (IPerformer) cbxPerformers.Items[i])
				{
					bRet = true;
					break;
				}
			return bRet;

		}

		public void ForceResize()
		{
			// Grows the window by one pixel, then runs the layout explicitly.
			this.Height ++;

			FRMproperty_Resize(null, null);
		}
		///////////////////////////////////////////////////////////
		// for horizontal splitter
		///////////////////////////////////////////////////////////
		private void FRMproperty_Resize(object sender, System.EventArgs e)
		{
			// NoReDraw is held true while sizes change and reset at the end.
			lstProperty.NoReDraw = true;
			this.frmHSplit.Width = this.ClientSize.Width;

			this.cbxPerformers.Width = this.ClientSize.Width;
			this.lstProperty.Width = cbxPerformers.Width;
			this.txtDesc.Width = this.cbxPerformers.Width;

			// The list fills from its top to just above the description, leaving 5 px for the
			// splitter and 5 px of bottom margin. Example: height 313, Top 48, description 80
			// gives 313-48-10-80 = 175, so txtDesc.Top = 228. If the result is 3 or less, the old
			// heights are kept.
			if (((ClientSize.Height - lstProperty.Top - 5 - 5) - this.txtDesc.Height) > 3)
			{
				lstProperty.Height = (ClientSize.Height - lstProperty.Top - 5 - 5) - this.txtDesc.Height; // take into account top(5) and bottom(5)
				txtDesc.Top = lstProperty.Top + lstProperty.Height + 5;
			}
	
			frmHSplit.Top = lstProperty.Top + lstProperty.Height;

			// The event list exactly overlays the property list; ShowList decides which one is
			// visible.
			lstEvent.Left = lstProperty.Left;
			lstEvent.Top = lstProperty.Top;
			lstEvent.Width = lstProperty.Width;
			lstEvent.Height = lstProperty.Height;
			lstProperty.NoReDraw = false;
		}

		private void HSplitMouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if ((e.Button == System.Windows.Forms.MouseButtons.Left))
			{
				if (bSpliting)
				{
					// The new top is the current top plus the pointer's offset from the grab
					// point. It must stay below the list's top and more than 15 px above the
					// client bottom. The first move only starts the drag and blackens the
					// splitter.
					int tmp = frmHSplit.Top + e.Y - y0;
					if ((tmp > lstProperty.Top) && (tmp < ClientSize.Height - 15))
						frmHSplit.Top = tmp;
				}
				else
				{
					bSpliting = true;
					x0 = e.X;
					y0 = e.Y;
					frmHSplit.BringToFront();
					frmHSplit.BackColor = Color.Black;
				}
			}
		}

		private void HSplitMouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			bSpliting = false;
			frmHSplit.BackColor = this.BackColor;
			// Example: splitter Top 200, client height 313, list Top 48 gives a list height of
			// 152. The description starts at 205 with height 103, leaving a 5 px bottom margin.
			lstProperty.Height = frmHSplit.Top - lstProperty.Top;
							
			lstEvent.Height = lstProperty.Height;
							
			this.txtDesc.Top = frmHSplit.Top + frmHSplit.Height;
			this.txtDesc.Height = ClientSize.Height - frmHSplit.Top - 10;
		}

		public void ShowList(bool bEvent)
		{
			// Passing true shows events and the clickable picProperty to switch back. Passing
			// false does the reverse; the active icons have no click handler.
			lstEvent.Visible = bEvent;
			lstProperty.Visible = !bEvent;

			this.picProperty.Visible  = bEvent;
			this.picProperty_active.Visible = !bEvent;

			this.picEvent.Visible = !bEvent;
			this.picEvent_Active.Visible = bEvent;
		}

		private void picEvent_Click(object sender, System.EventArgs e)
		{
			ShowList(true);
		}

		private void picProperty_Click(object sender, System.EventArgs e)
		{
			ShowList(false);
		}

		private void lstProperty_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			try
			{
				string s = "";
				// The index is checked against the performer's Count. Any exception, including a
				// missing performer, is passed to NotifyException.
				if ((lstProperty.SelectedIndex >= 0) && (lstProperty.SelectedIndex < lstProperty.objPerformer.Count))
				{
					s = lstProperty.objPerformer.GetPropertyDesc(lstProperty.SelectedIndex);
				}
				txtDesc.Text = s;
			}
			catch (Exception ex)
			{
				clsAppGlobals.NotifyException(this, ex);
			}
		}

		private void lstEvent_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			string s = ""; 
			// The description is looked up by event ID. With no selection or a non-IEvent item,
			// the box is cleared.
			if (lstEvent.SelectedIndex >= 0)
			{
				IEvent ie = lstEvent.Items[lstEvent.SelectedIndex] as IEvent;
				if (ie != null)
				{
					s = lstEvent.objPerformer.getEventDescByID(ie.ID);
				}
			}
			txtDesc.Text = s;
		}

		private void lstProperty_OnReloadPerformer(object sender, System.EventArgs e)
		{
			// Reloads both lists only when the sender is a performer; errors during the reload are
			// swallowed.
			if (sender is IPerformer)
			{
				try
				{
					lstProperty.setPerformer(sender as IPerformer);
					lstEvent.setPerformer(sender as IPerformer);
				}
				catch
				{
				}
			}
		}
	}
}
