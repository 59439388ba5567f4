/*
 * Shows a borderless, topmost drag outline whose background is keyed transparent, so only the
 * one-pixel black frame from its Paint handler is visible. While the left button is held, each
 * mouse move hit-tests the screen point against containers, keeps the candidate drop target in
 * moveToItem, and sets a cursor that signals whether a drop is allowed. It then raises OnMoveBox
 * with the offset from the grab point set by setInitPos. Releasing the button hides the box and,
 * unless bCancelMove is set, reports the result through OnFinish, first shifting selected
 * designers into a different container when one was chosen.
 */
using System;
using System.Drawing;
using System.Windows.Forms;


namespace CyvoLix
{
	/// <summary>
	/// Summary description for FRMbox.
	/// </summary>
	public class FRMbox : System.Windows.Forms.Form
	{
		public event MoveSizeFinish OnFinish;
		public event MoveBox OnMoveBox;
		private int x0 = 0;
		private int y0 = 0;
public clsContainers containers = null;
public clsContainerItem moveToItem = null;
private Cursor curQMark;
public EventHandler onCancelMove = null;
public MoveBox HandlerMove = null;
public bool bCancelMove = false;

		private int Left0 = 100;
		private int Top0 = 100;
		private int Right0 = 120;
		private int Bottom0 = 120;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public FRMbox()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			
			try 
			{
				// The cursor file is looked up by relative path; a constructor exception is
				// swallowed, leaving curQMark null so Hand is used instead.
				this.curQMark = new Cursor("curQMark.cur");
			} 
			catch	
			{
			}
			
			if (curQMark == null) 
			{
				this.curQMark=Cursors.Hand;
			}

			// Keying the back colour makes the client area see-through, leaving only the lines
			// drawn in FRMbox_Paint visible.
			this.TransparencyKey = this.BackColor;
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

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.AutoScale = false;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(31, 29);
			this.ControlBox = false;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FRMbox";
			this.ShowInTaskbar = false;
			this.Text = "FRMbox";
			this.TopMost = true;
			this.TransparencyKey = System.Drawing.SystemColors.Control;
			this.MouseUp += new System.Windows.Forms.MouseEventHandler(FRMbox_MouseUp);
			this.Paint += new System.Windows.Forms.PaintEventHandler(FRMbox_Paint);
			this.MouseMove += new System.Windows.Forms.MouseEventHandler(FRMbox_MouseMove);
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Escape)
				if(onCancelMove!=null)
					onCancelMove(this, null);
		}


		/// <summary>
		/// 该 FRMBOX 受控于 clsControlDesigner ，当OnMove时该方法由后者的delegate MoveBox所注入执行。
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		public void OnMove(object sender, EventArgsMoving e)
		{
			// e.X and e.Y are treated as client coordinates of this box and converted to the
			// screen position Location needs.
			this.Location = this.PointToScreen(new Point(e.X ,e.Y));
		}

		public void setInitPos(int x, int y)
		{
			this.x0=x;
			this.y0=y;
		}

		public void setUpBounds(int w, int h)
		{
			this.Left0 = w;
			this.Top0 = h;
		}

		public void setLowBounds(int w, int h)
		{
			this.Right0 = w;
			this.Bottom0 = h;
		}

		private static Pen m_pen= new Pen(Brushes.Black, 1);

		private void FRMbox_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			// Top and left edges run along row and column 0, bottom and right along Height-1 and
			// Width-1, so at the 31 by 29 design size the frame covers rows 0 and 28 and columns 0
			// and 30.
			e.Graphics.DrawLine(m_pen, 0,0, this.Width, 0);
			e.Graphics.DrawLine(m_pen, 0, this.Height-1, this.Width, this.Height-1);
			e.Graphics.DrawLine(m_pen, this.Width-1, 0, this.Width-1, this.Height);
			e.Graphics.DrawLine(m_pen, 0, 0, 0, this.Height-1);
		}

		private void FRMbox_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
			{
				Point p = this.PointToScreen(new Point(e.X ,e.Y));

				if (containers!=null)
				{
					this.moveToItem = containers.GetItemFromPoint(new Point(p.X, p.Y));

					if (this.moveToItem==null)
					{
						this.Cursor = Cursors.No;
					}
					else
					{
						// The control's current container keeps moveToItem set with an arrow
						// cursor; MouseUp then finishes without moving anything.
						if (this.moveToItem.bCurrent)
						{
							this.Cursor = Cursors.Arrow;
						} 
						else
						{
							// After these checks a non-null moveToItem means a legal target shown
							// with curQMark; every rejected case clears it and shows No.
							IEPUIDesigner iepUIDesigner = this.moveToItem.designer.Ctrl as IEPUIDesigner;

							if (iepUIDesigner==null)
							{
								if (this.moveToItem.designer as clsEPFormDesigner != null)
								{
									this.Cursor = this.curQMark;
								} 
								else
								{
									this.moveToItem = null;
									this.Cursor = Cursors.No;
								}
							}
							else
							{
								if(iepUIDesigner.IsContainer)
								{
									if (iepUIDesigner.IsGroup)
									{
										frmCtrlSelect frmc = this.Owner as frmCtrlSelect;
										// The dragged control is read from the owning
										// frmCtrlSelect; a group with the same GroupID is refused.
										IEPUIDesigner dragctrl = frmc.ctrlDesigner.Ctrl as IEPUIDesigner;
										if (dragctrl!=null && dragctrl.GroupID == iepUIDesigner.GroupID) 
										{
											this.moveToItem = null;
											this.Cursor = Cursors.No;
										} 

										if (this.moveToItem!=null) 
										{
											this.Cursor = this.curQMark;
										}
									}
									else
									{
										if (iepUIDesigner.CanDropInPerformer)
										{
											this.Cursor = this.curQMark;
										}
										else
										{
											this.moveToItem = null;
											this.Cursor = Cursors.No;
										}
									}
								}
								else
								{
									this.moveToItem = null;
									this.Cursor = Cursors.No;
								}
							}
						}
					}
				}
				
				// With setInitPos(5, 4) and the mouse at (12, 4), handlers receive (7, 0).
				if(this.OnMoveBox !=null)
					this.OnMoveBox(this, new EventArgsMoving(e.X-x0, e.Y-y0));
			}
		}

		private void FRMbox_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			bool bMoveFinish= false;

			this.Capture=false;
			// Hiding comes before the cancel check, so a cancelled drag also ends hidden with
			// nothing reported.
			this.Hide();
			if (bCancelMove)
			{
				return;
			}

		    if(OnFinish !=null)
			{
				if(this.moveToItem!=null)
				{
					bMoveFinish = true;

					if(!this.moveToItem.bCurrent)
					{
						// If curItem is null an exception is reported, yet OnFinish still fires as
						// a completed move.
						clsContainerItem cItemSrc = this.containers.curItem;

						if (cItemSrc==null)
						{
							clsAppGlobals.NotifyException(this, new Exception("original control not set"));
						}
						else
						{
							// The designer is shifted first, then the source is told of the
							// removal and the target of the addition of each moved (selected)
							// performer.
							cItemSrc.designer.ShiftContainer(this.moveToItem.designer);

							IEPUIDesigner iepUIDesignSrc = cItemSrc.designer.Ctrl as IEPUIDesigner;
							IEPUIDesigner iepUIDesignDst = moveToItem.designer.Ctrl as IEPUIDesigner;

							foreach (clsControlDesigner moved in moveToItem.designer.ctrlDesigners)
							{
								if (!moved.Selected)
									continue;
								if (iepUIDesignSrc!=null)
								{
									iepUIDesignSrc.OnItemDeleted(moved.performer);
								}
								if (iepUIDesignDst!=null)
								{
									iepUIDesignDst.OnAddItem(moved.performer);
								}
							}
						}

						this.OnFinish(this, new EventArgsSizing(this.Left, this.Top, this.Width, this.Height, enumMoveType.Activator, true));
					}
					else
					{
						this.OnFinish(this, new EventArgsSizing(this.Left, this.Top, this.Width, this.Height, enumMoveType.Activator, false));
					}
				} 
				
				// Reached only when no drop target was chosen, so the activator is reset instead.
				if (!bMoveFinish)
				{
					this.OnFinish(this, new EventArgsSizing(this.Left, this.Top, this.Width, this.Height, enumMoveType.ResetActivator, false));
				} 
			}
		}
	}
}
