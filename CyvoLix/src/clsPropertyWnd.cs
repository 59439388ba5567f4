/*
 * Shows the properties of one performer as an owner-drawn list of name and value rows and edits
 * them in place. setPerformer adds one empty item per property, so OnDrawItem reads each name and
 * value from the performer by row index. For the selected, focused row it picks an edit mode,
 * places a text box, a cell button or a drop-down list over the value, and records the row and
 * cell geometry that CellButtonClick later uses. Typed text, list picks and dialogs each end in
 * OnPropertyChange, an optional reload and designer notification. A cover window drags the
 * name-column divider.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;
using System.Resources;

namespace CyvoLix
{
	/// <summary>
	/// Summary description for clsPropertyWnd.
	/// </summary>
	public class clsPropertyWnd : ListBox, IWndSplit
	{
		
		/// <summary>
		/// This event is raised when the property window is about to change
		/// object names.  The signal is raised for all objects, so be sure to check that
		/// not all object names have changed before acting on the event.
		/// </summary>
		public event fnBeforeNamechange OnBeforeNameChange = null;

		//should be raised when an object's name changes (for all instances of that object)
		public event EventHandler AfterNameChange = null;

		/// <summary>
		/// Raised by CellButtonClick when a dialog change asks for a reload; when a handler is
		/// attached, it runs instead of setPerformer.
		/// </summary>
		public event EventHandler OnReloadPerformer = null;

		// the controls which we use to do inplace editing
		private EPPropEdit txtEdit = new EPPropEdit();
		/// <summary>
		/// Sits at the right end of the value cell; its click opens a selection dialog or the
		/// drop-down list for the row in its m_nIndex.
		/// </summary>
		private EPPropButton btEdit = new EPPropButton();
		/// <summary>
		/// Holds the values from GetSelectionList; picking one commits at once in
		/// lstEdit_SelectedIndexChanged.
		/// </summary>
		private EPPropList lstEdit = new EPPropList();

		// which tool we currently use to edit
		private enumEditType editType = enumEditType.NORMAL;

		// our internal font object
		Font m_font = null;
		Font m_font2 = null;

		// our internal drawing pens
		Pen m_penLine = null;
		Pen m_penBlack = null;

		// our internal drawing brushes
		SolidBrush m_brushLine = null;
		SolidBrush m_brushBlack = null;
		SolidBrush m_brushWhite = null;
		SolidBrush m_brushBKSelected = null;

		// the property list items which we display in the window
		public IPerformer objPerformer = null;

		// the performer that is currently being edited;
		// if the performer does not match the selected one when we lose focus,
		// we will not update the property shown
		IPerformer pEditing = null;

		/// <summary>
		/// Static, so it is loaded once by the static constructor and shared by every window; it is
		/// the button image for rows that have a selection list.
		/// </summary>
		static Bitmap m_bmpDropDown = null;

		public System.Windows.Forms.ListBox lstDebug = null;

		/// <summary>
		/// When true, OnDrawItem returns at once and draws nothing.
		/// </summary>
		public bool NoReDraw = false;

		/// <summary>
		/// The smallest width the cell button gets; the constructor sets it to the font height.
		/// </summary>
		int nIconSize = 12;//icon size in pixels

		// in nAttributes, bit 1 shows name is selectable, bit 0 shows name is exposed

		static clsPropertyWnd()
		{
			//resource manager to load icon
			ResourceManager rm = new ResourceManager(typeof(FRMRES));
			m_bmpDropDown = (Bitmap)rm.GetObject("picDropDown.Image");
		}

		/// <summary>
		/// Create a new window: setup graphical elements, setup sub-controls, etc.
		/// </summary>
		//initilize fonts
		public clsPropertyWnd()
		{
			// Owner drawing sends every row through OnDrawItem at the fixed ItemHeight; without
			// IntegralHeight the list keeps any height rather than whole rows.
			this.DrawMode = DrawMode.OwnerDrawFixed;
			this.IntegralHeight = false;

			m_font = new Font("Times New Roman", 8);
			m_font2 = new Font("Times New Roman", 8);

			// Six pixels over the font height leave room for the one-pixel inset of the cell text;
			// a font 12 pixels high gives rows 18 high.
			this.ItemHeight = (int)m_font.GetHeight()+6;

			nIconSize = (int)m_font.GetHeight();

			m_brushLine = new SolidBrush(Color.LightGray);
			m_brushBlack = new SolidBrush(Color.Black);
			m_brushWhite = new SolidBrush(Color.White);
			m_brushBKSelected = new SolidBrush(Color.DarkBlue);

			m_penLine = new Pen(m_brushLine, 1);
			m_penBlack = new Pen(m_brushBlack, 1);

			//setup property edit window
			txtEdit.listOwner = this;
			txtEdit.Show();
			txtEdit.Parent = this;
			txtEdit.Hide();
			txtEdit.Font = m_font;
			txtEdit.BorderStyle = System.Windows.Forms.BorderStyle.None;
			// An index of -1 means the editor is bound to no row; OnDrawItem binds it when it
			// places the editor.
			txtEdit.m_nIndex = -1;
			txtEdit.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.EditKeyPress);
			// Leave and LostFocus both call EditDone; EditDone skips text that already matches
			// the stored value, so the second call does not apply the value again.
			txtEdit.Leave += new System.EventHandler(this.EditDone);
			// Leave and LostFocus both lead to EditDone; the LostFocus handler also hides the
			// editor.
			txtEdit.LostFocus += new System.EventHandler(this.txtEdit_LostFocus);

			//setup property button window (for frozen name selection tool window)
			btEdit.listOwner = this;
			btEdit.BackColor = Color.LightGray;
			btEdit.Click += new System.EventHandler(this.CellButtonClick);
			btEdit.Show();
			btEdit.Parent = this;
			btEdit.Hide();
			btEdit.Font = m_font;
			btEdit.m_nIndex = -1;

			//setup cell-button drop-down menu
			lstEdit.listOwner = this;
			lstEdit.SelectedIndexChanged += new System.EventHandler(this.lstEdit_SelectedIndexChanged);
			lstEdit.Leave += new System.EventHandler(this.lstEdit_Leave);
			lstEdit.Show();
			lstEdit.Parent = this;
			lstEdit.Hide();
			lstEdit.Height = 80;
			lstEdit.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			lstEdit.Font = m_font2;
			lstEdit.m_nIndex = -1;

			//setup move window (for resizing name-column)
			columnMover = new FRMTCover(this);
			columnMover.TopLevel = true;
			columnMover.Show();
			columnMover.Hide();
		}

		/// <summary>
		/// Keeps the list and the button right-aligned to the new width; OnDrawItem sets the
		/// button's Left again when it next places it.
		/// </summary>
		protected override void OnResize(EventArgs e)
		{
			lstEdit.Left = this.Width-lstEdit.Width;
			btEdit.Left = this.Width-btEdit.Width;
		}

		/// <summary>
		/// Hides only the text editor; since OnDrawItem reshows a hidden editor, the next draw of
		/// the selected, focused row brings it back.
		/// </summary>
		public void HideEdit()
		{
			txtEdit.Hide();
		}
		/// <summary>
		/// Hiding all three editors makes the next draw of the selected row place and show them
		/// again.
		/// </summary>
		public void ForceRefresh()
		{
			lstEdit.Hide();
			btEdit.Hide();
			txtEdit.Hide();
			this.Invalidate();
		}
		/// <summary>
		/// Closing the list on focus loss commits nothing; only a new selection does.
		/// </summary>
		private void lstEdit_Leave(object sender, EventArgs e)
		{
			lstEdit.Hide();
		}
		//re-sets properties
		private void lstEdit_SelectedIndexChanged(object sender, EventArgs e)
		{
			// CellButtonClick sets bLoading while it fills the list and preselects the current
			// value, so that selection is not taken as a user pick.
			if (bLoading) return;

			try
			{
				// The row is the one OnDrawItem bound to the list; the selection list is fetched
				// again, so its order must match the order used to fill lstEdit.
				clsPropertyDesc pDesc = objPerformer[lstEdit.m_nIndex];
				if (pDesc!=null)
				{
					stPropertySelection[] ss = pDesc.GetSelectionList();
                    if (ss != null)
                    {
                        // The value is stored in the property before the performer hears of it; a
                        // reload rebuilds the rows, otherwise only a repaint is needed.
                        pDesc.objProperty.setProperty(ss[lstEdit.SelectedIndex].Value);
                        bool bReload = false;
                        objPerformer.OnPropertyChange(pDesc.Index, ss[lstEdit.SelectedIndex].Value, ref bReload);
                        if (bReload)
                            setPerformer(objPerformer);
                        else
                            this.Invalidate();


                        //notify the designer that the property file changed.
                        System.Windows.Forms.Control ctrl = objPerformer as System.Windows.Forms.Control;
                        // The designer is told in two steps: first the control itself with a null
                        // sender, then the design-time control found through the page's designer,
                        // with the performer as sender.
                        if (ctrl != null)
                        {
                            IEPUIDesigner designCtrl = ctrl as IEPUIDesigner;
                            if (designCtrl != null)
                                designCtrl.OnPropertyChanged(null, pDesc.Index, pDesc.objProperty.getCoreValue());

                            EPForm page = clsEPDesigner.Findform(ctrl);
                            if (page != null && page.designer != null)
                            {
                                clsEPDesigner d = null;
                                clsControlDesigner c = null;
                                if (page.designer.FindControlDesigner(this.objPerformer, ref d, ref c))
                                {
                                    designCtrl = d.Ctrl as IEPUIDesigner;
                                    if (designCtrl != null)
                                        designCtrl.OnPropertyChanged(this.objPerformer, pDesc.Index, pDesc.objProperty.getCoreValue());
                                }
                            }
                        }
                    }
				}
				// The list closes after every pick, even when the row has no descriptor.
				lstEdit.Hide();
			}
			catch (Exception exc)
			{
				// Exceptions are reported through NotifyException instead of leaving the event
				// handler.
				clsAppGlobals.NotifyException(this, exc);
			}
		}

		/// <summary>
		/// Set the performer that the property window will display and edit
		/// </summary>
		public void setPerformer(IPerformer performer)
		{
			try
			{
				objPerformer = performer;

				// Each item is an empty placeholder that gives the ListBox a row count; row text
				// always comes from the performer when drawn.
				Items.Clear();
				if (performer!=null)
				{
					int nSize = objPerformer.Count;
					for (int i=0; i<nSize; i++)
					{
						Items.Add("");
					}
				}

				this.Invalidate();
				// Only the text box and the button are hidden here; the drop-down list is left as
				// it is.
				txtEdit.Hide();
				btEdit.Hide();
			}
			catch (Exception exc)
			{
					clsAppGlobals.NotifyException(this, exc);
			}
		}

		/// <summary>
		/// Clears the property window
		/// </summary>
		public void removePerformer()
		{
			// Unlike setPerformer, this neither hides the editors nor repaints.
			Items.Clear();
			objPerformer = null;
		}
		bool bLoading = false;

		/// <summary>
		/// Handle regular keystrokes while the property window has focus
		/// (this flips us into edit mode automatically)
		/// </summary>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			// Typing while the text editor shows but the list has focus starts an edit: the key
			// replaces the editor's text and focus moves to it. Shift alone is ignored, so the
			// next key can be judged with its modifiers.
			if (txtEdit.Visible && e.KeyCode!=Keys.ShiftKey)
			{
				// KeyData equals Keys.Oemplus only with no modifier, giving '='; with any
				// modifier, such as Shift, the editor gets '+'.
				if (e.KeyValue==187)
				{
					if (e.KeyData==Keys.Oemplus)
						txtEdit.Text = "=";
					else
						txtEdit.Text = "+";
					
					txtEdit.Focus();
                    txtEdit.SelectionStart = txtEdit.Text.Length;
					return;
				}
				// The same rule for this key: with no modifier '-', with any modifier '_'.
				if (e.KeyValue==189)
				{
					if (e.KeyData==Keys.OemMinus)
						txtEdit.Text = "-";
					else
						txtEdit.Text = "_";
					
					txtEdit.Focus();
                    txtEdit.SelectionStart = txtEdit.Text.Length;
					return;
				}

				// Codes 32 to 126, except 33 to 40 and Delete, are cast straight to a character,
				// so the A key (code 65) gives 'A' whatever the Shift state.
				if (e.KeyValue>31 && e.KeyValue<127 && (e.KeyValue<33 || e.KeyValue>40) && e.KeyCode!=Keys.Delete)
				{
					txtEdit.Text = ((char)e.KeyValue).ToString();
					txtEdit.Focus();

                    // Putting the caret after the first character makes further typing append to
                    // it.
                    txtEdit.SelectionStart = txtEdit.Text.Length;
				}
			}
		}




		#region OnDraw Method
		/// <summary>
		/// When we draw an item, draw both properties that we have exposed,
		/// then show the in-place edit components if we are supposed to
		/// </summary>
		protected override void OnDrawItem(DrawItemEventArgs e)
		{
			if (NoReDraw) return;
			try
			{
				if (e==null) return;
				if (e.Index<0) return;

				if (objPerformer==null)
					return;
                
				// Row index and descriptor index are the same, as setPerformer adds one row per
				// property.
				IProperties objP = objPerformer;
				if (objP==null)
					return;

                
                clsPropertyDesc desc = objP[e.Index];
				if (desc==null) return;
				// Password rows show "***" in the cell, and the text editor masks its input with
				// '*'.
				bool bIsPass = desc is clsPropPasswordDesc;
				string sCellText;
				if (bIsPass) 
					sCellText = "***";
				else
					sCellText = desc.ToDispString();

				// Kept so CellButtonClick can place the drop-down list just below the cell.
				m_cellHeight = e.Bounds.Height;
				stPropertySelection[] lstSel = desc.GetSelectionList();

				// editType is a field, so the mode chosen here for the selected, focused row stays
				// in force for later draws until that row is drawn again.
				if ((e.State & DrawItemState.Selected)!=0 && (e.State & DrawItemState.Focus)!=0)
				{
					// Column dragging and read-only rows get no editor; rows with a selection list
					// or dialog get DIALOG, which shows the cell button; all others get EDIT. No
					// branch here picks LIST.
					if (bSizing)
						editType = enumEditType.NORMAL;
					else if (desc.getReadOnly())
						editType = enumEditType.NORMAL;
					else if (lstSel!=null)
						editType = enumEditType.DIALOG;
					else if (desc.useSelectionDialog())
						editType = enumEditType.DIALOG;
					else
						editType = enumEditType.EDIT;

					// The text box also hides in DIALOG mode when the descriptor forbids in-place
					// editing; otherwise a dialog or list row shows both text box and button.
					if (!desc.allowInPlaceEditing() || editType==enumEditType.NORMAL)
					{
						txtEdit.Hide();
						txtEdit.m_nIndex = -1;
					}
					if (lstSel==null || editType==enumEditType.NORMAL)
					{
						lstEdit.Hide();
						lstEdit.m_nIndex = -1;
					}

					// Each case hides the tools its mode does not use and unbinds them, so a later
					// draw places them again.
					switch (editType)
					{
					case enumEditType.NORMAL:
						btEdit.Hide();
						btEdit.m_nIndex = -1;
						lstEdit.Hide();
						lstEdit.m_nIndex = -1;
						txtEdit.Hide();
						txtEdit.m_nIndex = -1;
						break;
					case enumEditType.EDIT:
						btEdit.Hide();
						btEdit.m_nIndex = -1;
						lstEdit.Hide();
						lstEdit.m_nIndex = -1;
						break;
					case enumEditType.LIST:
						btEdit.Hide();
						btEdit.m_nIndex = -1;
						break;
					case enumEditType.DIALOG:
						break;
					}
				}
				// After a scroll the text box would sit over the wrong row, so it is hidden;
				// nTopIndex remembers the last top row seen.
				if (this.TopIndex!=nTopIndex)
				{
					txtEdit.Hide();
					nTopIndex = this.TopIndex;
				}

				// A width of at least 2 keeps the inset name text rectangle from having negative
				// width.
				if (m_nNameWidth<2) m_nNameWidth=2;
				// For row bounds (0,20,200,18) and a name width of 100, the border is
				// (0,20,100,18) and the text (1,21,98,16).
				Rectangle nameRect = new Rectangle(e.Bounds.X, e.Bounds.Y, m_nNameWidth, e.Bounds.Height);
				Rectangle nameTextRect = new Rectangle(e.Bounds.X+1, e.Bounds.Y+1, m_nNameWidth-2, e.Bounds.Height-2);

				if ((e.State & DrawItemState.Selected)!=0)
				{
					e.Graphics.FillRectangle(m_brushBKSelected, nameTextRect);
					e.Graphics.DrawString(objPerformer.GetPropertyName(e.Index), m_font, 
						m_brushWhite, nameTextRect);
				}
				else
				{
					e.Graphics.FillRectangle(m_brushWhite, nameTextRect);
					e.Graphics.DrawString(objPerformer.GetPropertyName(e.Index), m_font, m_brushBlack, nameTextRect);
				}
				e.Graphics.DrawRectangle(m_penLine, nameRect);
			

				// Continuing that example, the value text is (101,21,98,16); when the divider is
				// dragged past the right edge, the width is zero or less and only the name is
				// drawn.
				Rectangle valueTextRect = new Rectangle(m_nNameWidth+1, nameTextRect.Y, e.Bounds.Width-m_nNameWidth-2, nameTextRect.Height);
				if (valueTextRect.Width<=0) return;
				Rectangle valueBorderRect = new Rectangle(valueTextRect.X-1, nameRect.Y, valueTextRect.Width+2, nameRect.Height);
				e.Graphics.DrawRectangle(this.m_penLine, valueBorderRect);

				// A descriptor can draw an icon at the value's left and return its width; an icon
				// 12 wide moves the text to X 113 and narrows it to 86.
				int n = desc.drawCellIcon(e.Graphics, valueTextRect);
				if (n>0)
				{
					valueTextRect.X+=n;
					valueTextRect.Width-=n;
					valueBorderRect.X+=n;
					valueBorderRect.Width-=n;
					if (valueTextRect.Width<=0) return;
				}
				if ((e.State & DrawItemState.Selected)!=0)
					btEdit.Top = valueTextRect.Top;

				if ((e.State & DrawItemState.Selected)!=0 && editType!=enumEditType.NORMAL)
				{
					if ((e.State & DrawItemState.Focus)!=0)
					{
						if (editType == enumEditType.DIALOG || editType==enumEditType.LIST)
						{
							// The button is placed only when it is bound to another row or hidden;
							// otherwise it stays put and the text is clipped to its left edge.
							if (btEdit.m_nIndex!=e.Index || !btEdit.Visible)
							{
								// Dialog rows use the descriptor's own image; list rows use the
								// shared drop-down image.
								Bitmap bmp = null;
								if (lstSel==null)
									bmp = desc.getCellButtonImage();
								else
									bmp = m_bmpDropDown;
			
								int x;
								if (bmp!=null)
								{
									x = bmp.Width;
								}
								else
								{
									x = nIconSize;
								}
								// With a 98-wide cell at X 101, a 16-wide image and nIconSize 12,
								// the button is 16 wide at X 183 and the text loses 18 pixels,
								// leaving 80; a cell no wider than the button is covered and shows
								// no text.
								if (x<nIconSize) x = nIconSize;
								if (valueTextRect.Width>x)
								{
									btEdit.Left = valueTextRect.Left+valueTextRect.Width-x;
									valueTextRect.Width-=x+2;
								}
								else
								{
									btEdit.Left = valueTextRect.Left;
									valueTextRect.Width = 0;
								}
								if (valueTextRect.Width<0) valueTextRect.Width = 0;
								btEdit.Width = x;
								btEdit.Height = valueTextRect.Height;

								btEdit.m_nIndex = e.Index;
					
								if (bmp!=null)
									btEdit.Image = bmp;
								else
									btEdit.Image = null;

								e.Graphics.DrawString(sCellText, m_font, m_brushBlack, valueTextRect);

								btEdit.Show();

							}
							else
							{
								// The button stays where it is; the text and the editor keep clear of it.
								valueTextRect.Width = Math.Max(0, btEdit.Left-2-valueTextRect.Left);
								e.Graphics.DrawString(sCellText, m_font, m_brushBlack, valueTextRect);
							}
						}
						else
						{
							e.Graphics.DrawString(sCellText, m_font, m_brushBlack, valueTextRect);
						}
					}
					else//not focused
					{
						e.Graphics.DrawString(sCellText, m_font, m_brushBlack, valueTextRect);
					}
				}
				else//normal state
				{
					e.Graphics.DrawString(sCellText, m_font, m_brushBlack, valueTextRect);
				}

                e.Graphics.DrawRectangle(m_penLine, valueBorderRect);

				// The text box is laid over the value rectangle as already narrowed for the
				// button, so it does not cover the button; nothing is placed while the divider is
				// being dragged.
				if ((e.State & DrawItemState.Selected)!=0 && (e.State & DrawItemState.Focus)!=0
					&& !bSizing)
				{
					if (editType!=enumEditType.NORMAL)
					{
						if (desc.allowInPlaceEditing())
						{
							// Placing the editor resets its text to the stored value, so it is
							// done only when the editor is bound elsewhere or hidden; a repaint of
							// the same row keeps the typed text.
							if (txtEdit.m_nIndex!=e.Index || !txtEdit.Visible)
							{
								txtEdit.Left = valueTextRect.Left+2;
								txtEdit.Top = valueTextRect.Top;
								txtEdit.Width = valueTextRect.Width;
								txtEdit.Height = valueTextRect.Height;
								txtEdit.Text = desc.ToDispString();
								txtEdit.m_nIndex = e.Index;
								if (bIsPass)
									txtEdit.PasswordChar = '*';
								else
									txtEdit.PasswordChar = '\x0';
                                txtEdit.Show();
								// EditDone drops the edit if the window shows another performer by
								// the time it runs.
								pEditing = objPerformer;
							}
						}
						// List rows record their row and cell geometry; CellButtonClick reads them
						// to open the list under this cell.
						if (lstSel!=null)
						{
							m_cellTop = valueTextRect.Top;
							m_cellWidth = valueTextRect.Width;
							m_cellLeft = valueTextRect.Left+2;
							lstEdit.m_nIndex = e.Index;
						}
					}
				}
                
			}
			catch (Exception ex)
			{
				string s = "";
			
				// Building the message can itself fail, for example if the name lookup throws, so
				// it is guarded and the original exception is still reported.
				try
				{
					s = "Error showing property "+objPerformer.StaticTypeName+"."+objPerformer.GetPropertyName(e.Index);
				}
				catch 
				{}
				clsAppGlobals.NotifyException(this, new Exception(s,ex));
			}
			
		}
		#endregion

		/// <summary>
		/// Mouse move event: sees whether user wants to size columns
		/// </summary>
		protected override void OnMouseMove(MouseEventArgs e)
		{
			// A drag starts only when the left button moves while the split cursor is already set,
			// which happens on an earlier move with no button over the divider.
			if (e.Button==MouseButtons.Left)
			{
				if (this.Cursor==Cursors.VSplit)
				{
					bSizing = true;
					txtEdit.Hide();
					txtEdit.m_nIndex = -1;
					lstEdit.Hide();
					lstEdit.m_nIndex = -1;

					Point p = new Point(0,0);
					Point g = this.PointToScreen(p);

					columnMover.Left = g.X;
					columnMover.Top = g.Y;
					columnMover.Width = this.Width;
					columnMover.Height = this.Height;
                    
					// White is both the back color and the transparency key of the cover, so the
					// list stays visible under it; capturing the mouse on the cover sends the
					// drag's input to it.
					columnMover.BackColor = Color.White;
					columnMover.TransparencyKey = Color.White;
					columnMover.Show();
					columnMover.TopMost = true;
					columnMover.Capture = true;
				}
			}
			else
			{
				// The hit zone is three pixels wide around the divider: with a name width of 100,
				// X from 99 to 101.
				if (e.X >= m_nNameWidth-1 && e.X <= m_nNameWidth+1)
				{
					this.Cursor = Cursors.VSplit;
				}
				else
					this.Cursor = Cursors.Arrow;
			}
            
		}
		#region IWndSplit Members

		/// <summary>
		/// The position is mapped from cover coordinates through the screen into this list's client
		/// area, and its X becomes the name width; OnDrawItem raises anything under 2.
		/// </summary>
		void IWndSplit.SplitMouseMove(object sender, MouseEventArgs e)
		{
			Point pt = new Point(e.X, e.Y);
			Point g = columnMover.PointToScreen(pt);
			pt = this.PointToClient(g);
			m_nNameWidth = pt.X;
			this.Invalidate();
		}

		/// <summary>
		/// Unbinding the editors makes the next draw place them against the new column width.
		/// </summary>
		void IWndSplit.SplitFinish()
		{
			bSizing = false;
			txtEdit.m_nIndex = -1;
			lstEdit.m_nIndex = -1;
			this.Invalidate();
		}
		#endregion

		/// <summary>
		/// Starting at -1, the first draw always sees a changed top row and hides the text box.
		/// </summary>
		private int nTopIndex = -1;
		private int m_nNameWidth = 100;
		
		/// <summary>
		/// Cell geometry recorded by OnDrawItem for list rows and read by CellButtonClick.
		/// </summary>
		private int m_cellLeft = 30;
		private int m_cellTop = 0;
		private int m_cellWidth = 30;
		private int m_cellHeight = 10;

		private bool bSizing = false;
		FRMTCover columnMover = null;

		/// <summary>
		/// Handles clicking on a cell-edit-button: either shows a drop-down list
		/// or executes a click-handler
		/// </summary>
		public void CellButtonClick(object sender, EventArgs e)
		{
			// The button stays disabled during the click, so a second click cannot start again
			// while a dialog is open; each exit re-enables it.
			btEdit.Enabled = false;
			// Guards against an unbound button (-1) and against rows gone since the button was
			// bound.
			if (btEdit.m_nIndex>=0 && btEdit.m_nIndex<Items.Count)
			{
				clsPropertyDesc desc = objPerformer[btEdit.m_nIndex];
				if (desc.useSelectionDialog())
				{
					try
					{
						Object oVal = desc.objProperty.getValue();
						// Bit 0 of nAttributes is the name-exposed bit; it is read before the
						// dialog and decides whether the name-change events are raised afterwards.
						bool bChanged = (objPerformer[btEdit.m_nIndex].nAttributes & 1)!=0;
						// The dialog receives the current value by reference; only a true result
						// applies the value it returns.
						if (desc.showSelectionDialog(this.FindForm(), ref oVal))
						{

							bool bReload = false;
							objPerformer.OnPropertyChange(btEdit.m_nIndex, oVal, ref bReload);

                            //the event could have deleted this performer
							if (objPerformer == null) return;

                            if (bReload)
                            {
                                //so we dont trigger this event while updating the property window
                                if (OnReloadPerformer!=null)
                                    OnReloadPerformer(objPerformer, null);
                                else
								    setPerformer(objPerformer);
                            }
                            else
                            {                                
                                // The change may have removed this row's descriptor; the method
                                // then stops with the button enabled again.
                                if (objPerformer[btEdit.m_nIndex] == null)
                                {
                                    btEdit.Enabled = true;
                                    return;
                                }

								    // Matching the text box to the new display string makes a
								    // later EditDone see no edit and not apply old text over the
								    // dialog's value.
								    txtEdit.Text = objPerformer[btEdit.m_nIndex].ToDispString();
                                
                                this.Refresh();
                            }

							if (bChanged)
							{
								if (AfterNameChange != null)
									AfterNameChange(objPerformer, null);

								if (clsAppGlobals.onPerformerNameChange != null)
									clsAppGlobals.onPerformerNameChange(objPerformer);
							}


                            //notify the designer that the property file changed.
                            System.Windows.Forms.Control ctrl = objPerformer as System.Windows.Forms.Control;
                            if (ctrl != null)
                            {
                                IEPUIDesigner designCtrl = ctrl as IEPUIDesigner;
                                if (designCtrl != null)
                                    designCtrl.OnPropertyChanged(null, btEdit.m_nIndex, oVal);

                                EPForm page = clsEPDesigner.Findform(ctrl);
                                if (page != null && page.designer != null)
                                {
                                    clsEPDesigner d = null;
                                    clsControlDesigner c = null;
                                    if (page.designer.FindControlDesigner(this.objPerformer, ref d, ref c))
                                    {
                                        designCtrl = d.Ctrl as IEPUIDesigner;
                                        if (designCtrl != null)
                                            designCtrl.OnPropertyChanged(this.objPerformer, btEdit.m_nIndex, oVal);
                                    }
                                }
                            }
						}
					}
					catch (Exception exc)
					{
						btEdit.Enabled = true;//..make sure we turn this back on..
						clsAppGlobals.NotifyException(this, exc);
					}
				}
				else
				{
					// bLoading keeps the fill and preselection below from committing through
					// lstEdit_SelectedIndexChanged.
					bLoading = true;
					stPropertySelection[] lstSel = desc.GetSelectionList();
					if (lstSel!=null)
					{
						lstEdit.Items.Clear();
						lstEdit.Text = "";//clears previously selected item
						int n2;
						for (n2=0; n2<lstSel.Length; n2++)
						{
							lstEdit.Items.Add(lstSel[n2]);
						}
						lstEdit.SelectedIndex = desc.SelectIndex();

						// The test point is the bottom of a list opened below the cell: with cell
						// top 40, height 18 and list height 80 it is 138; if that lies below the
						// primary screen, the list opens at 40 - 80 = -40, above the cell,
						// otherwise at 58.
						Point p = new Point(m_cellLeft, m_cellHeight+m_cellTop+lstEdit.Height);
						p = this.PointToScreen(p);
						if (p.X<0)
							p.X = m_cellLeft-p.X;
						else
							p.X = m_cellLeft;
						if (p.Y>Screen.PrimaryScreen.Bounds.Height)
							p.Y = m_cellTop - lstEdit.Height;
						else
							p.Y = m_cellHeight +m_cellTop;
						lstEdit.Width = m_cellWidth;
						// With a parent, the list moves into it so it can extend past this window,
						// and its position is converted from this client area through the screen
						// into the parent's.
						if (this.Parent==null)
						{
							lstEdit.Left = p.X;
							lstEdit.Top = p.Y;
						}
						else
						{
							lstEdit.Parent = this.Parent;
							p = this.PointToScreen(p);
							p = this.Parent.PointToClient(p);
							lstEdit.Left = p.X;
							lstEdit.Top = p.Y;
						}
						lstEdit.Show();
						lstEdit.BringToFront();
					}
					bLoading = false;
				}

                //if the click didnt do anything, we should return the focus to the form
                try
                {
                    // A one-shot timer: after 100 ms, with a period of -1 so it never repeats, it
                    // calls bringFormToFront on a pool thread.
                    tm = new System.Threading.Timer(new TimerCallback(bringFormToFront), this, 100,-1);

                }catch{}
			}

			btEdit.Enabled = true;
		}

        /// <summary>
		/// Used to edit a cell through the normal method
		/// (point at cell, start typing)
		/// </summary>
		private void EditKeyPress(object sender, KeyPressEventArgs e)
		{
			if (txtEdit.m_nIndex<0)
				return;
			if (txtEdit.m_nIndex>=Items.Count)
				return;
			
            // Enter commits and repaints; Escape restores the stored value's text without
            // committing; other keys are left to the text box.
            if (e.KeyChar=='\r')
			{
				this.EditDone(sender,null);
				this.Refresh();
				return;
			}
			
			if (e.KeyChar==(char)27)
			{
				clsProperty objP = objPerformer[txtEdit.m_nIndex].objProperty;
				txtEdit.Text = objP.ToDispString();
				return;
			}
		}
		/// <summary>
		/// Cleared in EditDone's finally block, so one failed commit does not block later edits.
		/// </summary>
		bool bProcessingChange = false;
		/// <summary>
		/// Actually set the new property value from the one typed into the property
		/// window
		/// </summary>
		private void EditDone(object sender, EventArgs e)
		{
			//so if we get exception and shows dlg, we wont come back here again..
			if (bProcessingChange) return;
			bProcessingChange = true;

			try
			{
				// If the window now shows another performer than the one the text box was opened
				// for, the text is dropped and pEditing catches up.
				if ((object)pEditing != (object)objPerformer)
				{
					pEditing = objPerformer;
					return;
				}
				if (txtEdit.m_nIndex<0)
					return;
				if (txtEdit.m_nIndex>=Items.Count)
					return;
				// string == compares ordinally, so a change of letter case alone counts as an
				// edit.
				if (txtEdit.Text == objPerformer[txtEdit.m_nIndex].ToDispString())
					return;

				bool bAllow = true, bChange = false;
				string newName = txtEdit.Text;

				// Names are checked only when a handler is attached and the row's name-exposed bit
				// is set; the stored value is then cast to string.
				if (OnBeforeNameChange!=null)
				{
					bChange = (objPerformer[txtEdit.m_nIndex].nAttributes&1)!=0;
					if (bChange)
					{
						string sOldName = (string)objPerformer[txtEdit.m_nIndex].objProperty.getValue();
                        // An empty name is refused and the old name restored; like every return
                        // inside the try, this skips the bring-to-front timer below.
                        if (newName.Length == 0)
                        {
                            txtEdit.Text = sOldName;
                            bProcessingChange = false;
                            return;
                        }
						// Same length and same characters mean the name is unchanged and no event
						// is raised; "Pump1" to "Pump2" differs at index 4, so the handler is
						// asked and can veto with bCancel.
						bAllow = (sOldName.Length==newName.Length);
						if (bAllow)
						{
							for (int i=0; i<sOldName.Length; i++)
							{
								if (sOldName[i] != newName[i])
								{
									bAllow = false;
									break;
								}
							}
						}
						if (!bAllow)
						{
							NameEventArgs nea = new NameEventArgs();
							nea.sNewName = newName;
							OnBeforeNameChange(objPerformer,nea, this.FindForm());
							bAllow = !nea.bCancel;
						}
					}
				}

				if (bAllow)
				{
					clsProperty objP = objPerformer[txtEdit.m_nIndex].objProperty;

					// The text is parsed into the property first; the performer is then given the
					// raw text, not the parsed value.
					objP.FromString(newName);
				
					bool bReload = false;
					objPerformer.OnPropertyChange(txtEdit.m_nIndex, newName, ref bReload);
				
					if (bChange)
					{
						if (AfterNameChange!=null)
							AfterNameChange(objPerformer, null);

						if (clsAppGlobals.onPerformerNameChange != null)
							clsAppGlobals.onPerformerNameChange(objPerformer);
					}

					// A reload happens only after the name events, so their handlers still see the
					// old rows.
					if (bReload)
					{
						setPerformer(objPerformer);
					}

                    //notify the designer that the property file changed.
                    System.Windows.Forms.Control ctrl = objPerformer as System.Windows.Forms.Control;
                    if (ctrl != null)
                    {
                        IEPUIDesigner designCtrl = ctrl as IEPUIDesigner;
                        if (designCtrl != null)
                            designCtrl.OnPropertyChanged(null, txtEdit.m_nIndex, objP.getCoreValue());

                        EPForm page = clsEPDesigner.Findform(ctrl);
                        if (page!=null && page.designer != null)
                        {
                            clsEPDesigner d = null;
                            clsControlDesigner c = null;
                            if (page.designer.FindControlDesigner(this.objPerformer, ref d, ref c))
                            {
                                designCtrl = d.Ctrl as IEPUIDesigner;
                                if (designCtrl != null)
                                    designCtrl.OnPropertyChanged(this.objPerformer, txtEdit.m_nIndex, objP.getCoreValue());
                            }
                        }
                    }
				}
			}
			catch (Exception exc)
			{
				clsAppGlobals.NotifyException(this, exc);
			}
			finally
			{
				bProcessingChange = false;
			}

            // Reached only when the try block ran to its end.
            try
            {
                tm = new System.Threading.Timer(new TimerCallback(bringFormToFront), this, 100, -1);

            }
            catch { }
		}

        protected System.Threading.Timer tm = null;
        private void bringFormToFront(object state)
        {
            // Timer callbacks run off the UI thread, so the call is marshalled; BeginInvoke throws
            // InvalidOperationException when the window has no handle, and that case is ignored.
            if (this.InvokeRequired)
            {
                try { this.BeginInvoke(new TimerCallback(bringFormToFront), state); }
                catch (InvalidOperationException) { }
                return;
            }
            Form frm = this.FindForm();
            if (frm != null)
            {
                frm.BringToFront();
                // The timer that fired is the one held in tm, as each new commit or click replaces
                // it.
                tm.Dispose();

                //in some situations, the textedit will remain visible (though not beign used)
                //hide when we change windows
                this.txtEdit.Hide();
            }
        }


		/// <summary>
		/// The editor hides whatever EditDone decided, committed or not.
		/// </summary>
		private void txtEdit_LostFocus(object sender, EventArgs e)
		{
			this.EditDone(sender, e);
			this.txtEdit.Hide();
		}

		#region Controls used for Editing Properties
		/// <summary>
		/// Each editor knows its owner list and the row it is bound to, -1 when unbound.
		/// </summary>
		private class EPPropEdit :  TextBox
		{
			public clsPropertyWnd listOwner = null;
			public int m_nIndex = 0;
		}
		private class EPPropButton : Button
		{
			public clsPropertyWnd listOwner = null;
			public int m_nIndex = 0;
		}
		private class EPPropList : ListBox
		{
			public clsPropertyWnd listOwner = null;
			public int m_nIndex = 0;

			public EPPropList()
			{
				// Without IntegralHeight, the list keeps the exact height of 80 the window gives
				// it.
				this.IntegralHeight = false;
			}
		}
		#endregion
	}
}
