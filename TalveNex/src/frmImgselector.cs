/*
 * Shows a borderless overlay form on top of an ImageBox so the user can pick a rectangular region.
 * Four bands around the selection are filled black, and a red frame is drawn just outside it.
 * InitializeComponent sets white as both the back colour and the transparency key, so the selected
 * area shows through. EP_SetOwner ties the overlay's screen bounds to the control, and RefreshBox
 * computes the starting selection. The selection can then be changed by the step methods, by a
 * caller-driven Start/Move/Finish drag, or by dragging its edges when clsAppGlobals.RunMode is
 * set, and every change goes through setRCs to rebuild the bands and repaint. rcs must hold at
 * least four rectangles, and SetFrameWidth must have created the pen before any paint.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;



namespace TalveNex
{
	public class frmImgselector : System.Windows.Forms.Form
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components;

		/// <summary>
		/// Selection in overlay client coordinates; the region left uncovered by the bands.
		/// </summary>
		public System.Drawing.Rectangle rcSelect;
		/// <summary>
		/// rcSelect grown by nFrameWidth on every side; the red frame is drawn on it and it widens
		/// the edge hit zones.
		/// </summary>
		public System.Drawing.Rectangle rcSelectOut;
		private Pen pen;
		/// <summary>
		/// Shaded bands rebuilt by setRCs: 0 above, 1 left, 2 right, 3 below the selection.
		/// </summary>
		public System.Drawing.Rectangle[] rcs;
		public int nFrameWidth;
		/// <summary>
		/// Always twice nFrameWidth after SetFrameWidth; RefreshBox uses it as the inset of the
		/// fixed-ratio box.
		/// </summary>
		public int nFrameWidth2;
		/// <summary>
		/// When true, whRatio is kept by RefreshBox, ReSizeSelectionPixel and edge drags.
		/// </summary>
		public bool FixedRatio;
		/// <summary>
		/// Shape of the image, read only by RefreshBox to fit the starting box; values up to 0.01
		/// are ignored.
		/// </summary>
		public double imgWHRatio;



		/// <summary>
		/// Pointer position passed to StartMoveSelection.
		/// </summary>
		private int x0;
		private int y0;
		/// <summary>
		/// Selection origin when a drag or edge resize began; both kinds of drag share these two
		/// fields.
		/// </summary>
		private int X0;
		private int Y0;
		/// <summary>
		/// Pointer position and selection size when an edge resize began.
		/// </summary>
		private int xd;
		private int yd;
		private int wd;
		private int hd;
		private bool bMoving;
		/// <summary>
		/// Edge being dragged; None means hover feedback only.
		/// </summary>
		private enumSizeDir sizeType;


		private ImageBox ctrlOwner;
		private System.Windows.Forms.Form frmOwner;

		public int SelectLeft
		{
			get { return rcSelect.Left; }
		}

		public int SelectTop
		{
			get { return rcSelect.Top; }
		}

		public int SelectWidth
		{
			get { return rcSelect.Width; }
		}

		public int SelectHeight
		{
			get { return rcSelect.Height; }
		}


		public int SelectLeftOut
		{
			get { return rcSelectOut.Left; }
		}

		public int SelectTopOut
		{
			get { return rcSelectOut.Top; }
		}

		public int SelectWidthOut
		{
			get { return rcSelectOut.Width; }
		}

		public int SelectHeightOut
		{
			get { return rcSelectOut.Height; }
		}

		private double whRatio;
		/// <summary>
		/// Width divided by height. Values at or below 0.001 are dropped silently; others rebuild
		/// the box, which reads ctrlOwner, so EP_SetOwner must come first.
		/// </summary>
		public double WHRatio
		{
			get { return whRatio; }
			set
			{
				if (value > 0.001)
				{
					whRatio = value;
					RefreshBox();
				}
			}
		}


		public void EP_SetOwner(ImageBox ctrl)
		{
			ctrlOwner = ctrl;
			frmOwner = ctrlOwner.FindForm();
			// Without a live owner form nothing is hooked and no box is computed.
			if (frmOwner != null && !frmOwner.IsDisposed)
			{
				this.Owner = frmOwner;
				ctrlOwner.Move += new EventHandler(ctrlOwner_Move);
				ctrlOwner.SizeChanged += this.ctrlOwner_SizeChanged;
				frmOwner.Move += new EventHandler(this.ctrlOwner_Move);
				this.RefreshBox();
			}
		}

		public void RefreshBox()
		{
			// Each side loses 2 × nFrameWidth2, i.e. four frame widths: Width0 400, Height0 300
			// and frame 5 give wb 380, hb 280.
			int wb = ctrlOwner.Width0 - (nFrameWidth2 * 2);
			int hb = ctrlOwner.Height0 - (nFrameWidth2 * 2);

			rcSelect.X = 0;
			rcSelect.Y = 0;
			// If the owner is too small to hold a box, the selection falls through to the full
			// Width0 × Height0.
			if (wb > 0 && hb > 0)
			{
				//	if the property named imgWHRatio has been set,set the wb and hb to approch its shape value
				if (imgWHRatio > 1.0)
				{
					// Wide image: derive height from width, e.g. 380 / 2.0 gives 190 ≤ 280 so hb
					// becomes 190. If the derived height is too tall, width is scaled down
					// instead.
					int hb2 = (int)(wb / imgWHRatio);//cut the wide to approch height
					if (hb2 > hb)
					{
						double hwratio = hb2;
						hwratio = hb / hwratio;
						wb = (int)(wb * hwratio);
					}
					else
						hb = hb2;
				}
				else
				{
					// Tall or square image: derive width from height, e.g. 280 × 0.5 gives wb 140.
					if (imgWHRatio > 0.01)//imgWHRatio has been set,so we need to cut to match its shape then
					{
						int wb2 = (int)(hb * imgWHRatio);//cut the height to approch wide
						if (wb2 > wb)
						{
							double hwratio = wb2;
							hwratio = wb / hwratio;
							hb = (int)(hb * hwratio);
						}
						else
							wb = wb2;

					}
				}

				//the render seletion to ControlOwner
				rcSelect.Width = wb;
				rcSelect.Height = hb;
				// Fits whRatio inside wb × hb, shrinking whichever side overflows. With wb 380, hb
				// 190 and whRatio 1.0 the result is 190 × 190. Only this branch insets the box by
				// nFrameWidth2; otherwise it stays at 0,0.
				if (FixedRatio)//must be the selection ratio
				{
					if (this.whRatio > 1.0)
					{
						rcSelect.Height = (int)(rcSelect.Width / whRatio);
						if (rcSelect.Height > hb)
						{
							double hwratio = hb;
							hwratio /= rcSelect.Height;
							rcSelect.Height = hb;
							rcSelect.Width = (int)(rcSelect.Width * hwratio);
						}
						if (rcSelect.Width > wb)
						{
							double hwratio = wb;
							hwratio /= rcSelect.Width;
							rcSelect.Width = wb;
							rcSelect.Height = (int)(rcSelect.Height * hwratio);
						}

					}
					else
					{
						rcSelect.Width = (int)(rcSelect.Height * whRatio);
						if (rcSelect.Width > wb)
						{
							double hwratio = wb;
							hwratio /= rcSelect.Width;
							rcSelect.Width = wb;
							rcSelect.Height = (int)(rcSelect.Height * hwratio);
						}
						if (rcSelect.Height > hb)
						{
							double hwratio = hb;
							hwratio /= rcSelect.Height;
							rcSelect.Height = hb;
							rcSelect.Width = (int)(rcSelect.Width * hwratio);
						}
					}

					rcSelect.Y = this.nFrameWidth2;
					rcSelect.X = this.nFrameWidth2;
				}
			}
			else
			{
				rcSelect.Width = ctrlOwner.Width0;
				rcSelect.Height = ctrlOwner.Height0;
			}
			this.setRCs();

			// Resizes the overlay to the owner and runs setRCs again against the new client size.
			ctrlOwner_SizeChanged(this, null);
		}


		/// <summary>
		/// The move is accepted only if the whole selection stays inside the client width; an
		/// out-of-range step is ignored, not clamped.
		/// </summary>
		public void MoveHoriz(int d)
		{
			int x = rcSelect.X + d;
			if (x >= 0)
			{
				if (x + rcSelect.Width < this.ClientSize.Width)
				{
					rcSelect.X = x;
					this.setRCs();
				}

			}
		}

		public void MoveVertical(int d)
		{
			int y = rcSelect.Y + d;
			if (y >= 0)
			{
				if (y + rcSelect.Height < this.ClientSize.Height)
				{
					rcSelect.Y = y;
					this.setRCs();
				}

			}
		}

		/// <summary>
		/// Scales both sides by d about the top-left corner. The change is refused if either side
		/// would drop below 10 or reach the client edge.
		/// </summary>
		public void ReSizeSelection(double d)
		{
			int w = (int)(rcSelect.Width * d);
			int h = (int)(rcSelect.Height * d);
			if (h >= 10)
			{
				if (h + rcSelect.Top < this.ClientSize.Height)
				{
					if (w >= 10)
					{
						if (w + rcSelect.Left < this.ClientSize.Width)
						{
							rcSelect.Width = w;
							rcSelect.Height = h;
							this.setRCs();
						}

					}
				}

			}
		}



		/// <summary>
		/// Grows the box by d pixels on its leading side. With FixedRatio, the other side comes
		/// from whRatio. Without it, the current shape is kept: 200 × 100 with d 10 gives 220 ×
		/// 110. The limits match ReSizeSelection.
		/// </summary>
		public void ReSizeSelectionPixel(int d)
		{
			int w = 10, h = 10;

			if (FixedRatio)
			{
				if (whRatio > 1.0)
				{
					w = rcSelect.Width + d;
					h = (int)(w / whRatio);
				}
				else
				{
					h = rcSelect.Height + d;
					w = (int)(h * whRatio);
				}
			}
			else
			{
				double rt = rcSelect.Width;
				rt /= rcSelect.Height;
				h = rcSelect.Height + d;
				w = (int)(h * rt);
			}
			if (h >= 10)
			{
				if (h + rcSelect.Top < this.ClientSize.Height)
				{
					if (w >= 10)
					{
						if (w + rcSelect.Left < this.ClientSize.Width)
						{
							rcSelect.Width = w;
							rcSelect.Height = h;
							this.setRCs();
						}

					}
				}

			}
		}

		/// <summary>
		/// Non-positive widths are ignored, so the pen and widths keep their previous values.
		/// </summary>
		public void SetFrameWidth(int nWidth)
		{
			if (nWidth > 0)
			{
				nFrameWidth = nWidth;
				nFrameWidth2 = nWidth * 2;
				this.pen = new Pen(Brushes.Red, nFrameWidth);
			}
		}

		/// <summary>
		/// Derives every drawn rectangle from rcSelect and the client size, then repaints; all
		/// selection changes route through here.
		/// </summary>
		protected void setRCs()
		{
			// Top band spans the full width down to the selection's top edge.
			rcs[0].Width = this.ClientSize.Width;
			rcs[0].Height = rcSelect.Top;

			rcs[3].Width = this.ClientSize.Width;
			rcs[3].Y = rcSelect.Bottom;
			if (this.ClientSize.Height > (rcSelect.Bottom))
				rcs[3].Height = this.ClientSize.Height - rcSelect.Bottom;
			else
				rcs[3].Height = 0;


			rcs[1].Y = rcSelect.Top;
			// Left and right bands stop nFrameWidth short of the selection, leaving room for the
			// frame. With Left 50 and frame 5, the left band is 45 wide.
			rcs[1].Width = rcSelect.Left - this.nFrameWidth;
			rcs[1].Height = rcSelect.Height;

			// Right band starts past the frame and is clamped to zero width at the client edge,
			// like the bottom band.
			rcs[2].X = rcSelect.Left + rcSelect.Width + this.nFrameWidth;
			if (this.ClientSize.Width > (rcs[2].Left))
				rcs[2].Width = this.ClientSize.Width - rcs[2].Left;
			else
				rcs[2].Width = 0;

			rcs[2].Height = rcSelect.Height;
			rcs[2].Y = rcSelect.Top;

			// Inflating by nFrameWidth per side makes the outer size grow by nFrameWidth2.
			rcSelectOut.X = rcSelect.X - nFrameWidth;
			rcSelectOut.Y = rcSelect.Y - nFrameWidth;
			rcSelectOut.Width = rcSelect.Width + nFrameWidth2;
			rcSelectOut.Height = rcSelect.Height + nFrameWidth2;


			this.Refresh();
		}


		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
				if (ctrlOwner != null)
				{
					// A new delegate for the same instance method compares equal, so this removes
					// the handler added in EP_SetOwner.
					ctrlOwner.Move -= new EventHandler(ctrlOwner_Move);
					ctrlOwner.SizeChanged -= this.ctrlOwner_SizeChanged;
				}
				if (frmOwner != null)
				{
					frmOwner.Move -= new EventHandler(this.ctrlOwner_Move);
				}
			}
			base.Dispose(disposing);
		}

		#region Windows 窗体设计器生成的代码
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.Color.White;

			this.ClientSize = new System.Drawing.Size(292, 273);
			this.ControlBox = false;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;

			this.Name = "frmImgselector";
			this.Opacity = 0.5;
			this.ShowInTaskbar = false;
			this.Text = "frmImgselector";
			this.TransparencyKey = System.Drawing.Color.White;

		}
		#endregion

		/// <summary>
		/// The pen is centred on rcSelectOut's outline.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			e.Graphics.FillRectangles(Brushes.Black, this.rcs);
			e.Graphics.DrawRectangle(pen, this.rcSelectOut);
		}

		//FOR COMMON MOVE EDIT
		private void ctrlOwner_Move(object sender, System.EventArgs e)
		{
			// Owner bounds in owner-form client coordinates, using Width0/Height0 rather than
			// Width/Height.
			Rectangle rc = new Rectangle(ctrlOwner.Left, ctrlOwner.Top, ctrlOwner.Width0, ctrlOwner.Height0);
			// The overlay is top-level, so it is placed in screen coordinates; the same handler
			// serves control moves, control resizes and form moves.
			rc = frmOwner.RectangleToScreen(rc);
			this.Location = new Point(rc.Left, rc.Top);
			this.Size = new Size(rc.Width, rc.Height);
		}

		/// <summary>
		/// Client size may have changed, so the bands are rebuilt after repositioning.
		/// </summary>
		private void ctrlOwner_SizeChanged(object sender, System.EventArgs e)
		{
			ctrlOwner_Move(sender, e);
			this.setRCs();
		}

		//FOR VIEWER MODE
		public void StartMoveSelection(int x, int y)
		{
			// Anchors a caller-driven drag; MoveSelection adds the pointer offset to X0/Y0.
			x0 = x;
			y0 = y;
			X0 = rcSelect.X;
			Y0 = rcSelect.Y;
			bMoving = true;
		}


		public void MoveSelection(int x, int y)
		{
			if (bMoving)
			{
				// Offset from the anchor, e.g. start 100 at X0 40 then x 130 gives x1 70.
				int x1 = X0 + x - x0;
				int y1 = Y0 + y - y0;

				// Each axis is checked on its own, so a drag blocked horizontally still moves
				// vertically.
				if (x1 >= 0)
				{
					if (x1 + rcSelect.Width < this.ClientSize.Width)
					{
						rcSelect.X = x1;
					}
				}

				if (y1 >= 0)
				{
					if (y1 + rcSelect.Height < this.ClientSize.Height)
					{
						rcSelect.Y = y1;
					}
				}

				this.setRCs();
				this.Refresh();
				this.Cursor = Cursors.SizeAll;
			}
			else
			{
				this.Cursor = Cursors.SizeAll;
			}
		}

		public void FinishMoveSelection()
		{
			bMoving = false;
		}


		protected override void OnMouseDown(MouseEventArgs e)
		{
			// Outside run mode the overlay passes mouse input to the owner control and does no
			// selection editing.
			if (!CyvoLix.clsAppGlobals.RunMode)
			{
				this.ctrlOwner.SimMouseDown(e);
				return;
			}
			if (e.Button == MouseButtons.Left)
			{
				// A new edge grab starts only when no edge is active; OnMouseUp clears it.
				if (this.sizeType == enumSizeDir.None)
				{
					// Edge zones run from 3 pixels outside the frame to the selection border. Top
					// is tested first, then bottom, left and right. The else-chain means a point
					// in the top or bottom band but outside the selection's span selects no edge.
					if (e.Y >= rcSelectOut.Top - 3 && e.Y <= rcSelect.Top)
					{
						if (e.X >= rcSelect.Left && e.X <= rcSelect.Right)
						{
							this.sizeType = enumSizeDir.Top;
						}
					}
					else
						if (e.Y >= rcSelect.Bottom && e.Y <= rcSelectOut.Bottom + 3)
					{
						if (e.X >= rcSelect.Left && e.X <= rcSelect.Right)
						{
							this.sizeType = enumSizeDir.Bottom;
						}
					}
					else
						if (e.X >= rcSelectOut.Left - 3 && e.X <= rcSelect.Left)
					{
						if (e.Y >= rcSelect.Top && e.Y <= rcSelect.Bottom)
						{
							this.sizeType = enumSizeDir.Left;
						}
					}
					else
						if (e.X >= rcSelect.Right && e.X <= rcSelectOut.Right + 3)
					{
						if (e.Y >= rcSelect.Top && e.Y <= rcSelect.Bottom)
						{
							this.sizeType = enumSizeDir.Right;
						}
					}

					// Records the anchor that OnMouseMove measures every drag against.
					if (this.sizeType != enumSizeDir.None)
					{
						this.yd = e.Y;
						this.xd = e.X;
						this.Y0 = rcSelect.Y;
						this.X0 = rcSelect.X;
						this.wd = rcSelect.Width;
						this.hd = rcSelect.Height;
					}

				}
			}

		}


		protected override void OnMouseMove(MouseEventArgs e)
		{
			if (!CyvoLix.clsAppGlobals.RunMode)
			{
				this.ctrlOwner.SimMouseMove(e);
				return;
			}
			// Same hit-test as OnMouseDown, used to show the resize cursor while hovering.
			if (this.sizeType == enumSizeDir.None)
			{
				this.Cursor = System.Windows.Forms.Cursors.Default;

				if (e.Y >= rcSelectOut.Top - 3 && e.Y <= rcSelect.Top)
				{
					if (e.X >= rcSelect.Left && e.X <= rcSelect.Right)
					{
						this.Cursor = System.Windows.Forms.Cursors.SizeNS;
					}
				}
				else
					if (e.Y >= rcSelect.Bottom && e.Y <= rcSelectOut.Bottom + 3)
				{
					if (e.X >= rcSelect.Left && e.X <= rcSelect.Right)
					{
						this.Cursor = System.Windows.Forms.Cursors.SizeNS;
					}
				}
				else
					if (e.X >= rcSelectOut.Left - 3 && e.X <= rcSelect.Left)
				{
					if (e.Y >= rcSelect.Top && e.Y <= rcSelect.Bottom)
					{
						this.Cursor = System.Windows.Forms.Cursors.SizeWE;
					}
				}
				else
					if (e.X >= rcSelect.Right && e.X <= rcSelectOut.Right + 3)
				{
					if (e.Y >= rcSelect.Top && e.Y <= rcSelect.Bottom)
					{
						this.Cursor = System.Windows.Forms.Cursors.SizeWE;
					}
				}
			}
			else
			{
				int a, b;
				//move top side
				if (this.sizeType == enumSizeDir.Top)
				{
					// Dragging up grows the height: hd 100, yd 50, pointer at 30 gives 120. The
					// bottom edge stays put because Y moves by the same 20.
					a = this.hd + (this.yd - e.Y);
					if (e.Y > 0 && a > 0)
					{
						if (this.FixedRatio)
						{
							// Under FixedRatio, a width that would pass the client edge aborts the
							// whole step, leaving the selection unchanged.
							b = (int)(a * this.whRatio);
							if (b >= 0)
							{
								if (b + this.rcSelect.Left < this.ClientSize.Width)
								{
									this.rcSelect.Width = b;
								}
								else
									return;
							}
							else
								return;
						}
						rcSelect.Y = Y0 + e.Y - yd;
						rcSelect.Height = a;
						this.setRCs();
						this.Refresh();
					}
				}
				else
					//move bottom side
					if (sizeType == enumSizeDir.Bottom)
				{
					// Bottom drag keeps Top fixed; the new height must stay inside the client
					// height.
					a = hd + e.Y - yd;
					if (a > 0)
					{
						if (a + rcSelect.Top < this.ClientSize.Height)
						{
							if (this.FixedRatio)
							{
								b = (int)(a * this.whRatio);
								if (b >= 0)
								{
									if (b + this.rcSelect.Left < this.ClientSize.Width)
									{
										this.rcSelect.Width = b;
									}
									else
										return;
								}
								else
									return;
							}
							rcSelect.Height = a;
							this.setRCs();
							this.Refresh();
						}
					}
				}
				else
					//move left side
					if (sizeType == enumSizeDir.Left)
				{
					// Mirror of the top case on the X axis. With FixedRatio, the height becomes
					// width divided by whRatio.
					a = wd + (xd - e.X);
					if (e.X > 0 && a > 0)
					{
						if (this.FixedRatio)
						{
							b = (int)(a / this.whRatio);
							if (b > 0)
							{
								if (b + this.rcSelect.Top < this.ClientSize.Height)
								{
									this.rcSelect.Height = b;
								}
								else
									return;
							}
							else
								return;
						}

						rcSelect.X = X0 + (e.X - xd);
						rcSelect.Width = a;
						this.setRCs();
						this.Refresh();
					}
				}
				else
					//move right side
					if (sizeType == enumSizeDir.Right)
				{
					// Right drag keeps Left fixed; the new width must stay inside the client
					// width.
					a = wd + (e.X - xd);
					if (a > 0)
					{
						if (a + rcSelect.Left < this.ClientSize.Width)
						{
							if (this.FixedRatio)
							{
								b = (int)(a / this.whRatio);
								if (b > 0)
								{
									if (b + this.rcSelect.Top < this.ClientSize.Height)
									{
										this.rcSelect.Height = b;
									}
									else
										return;
								}
								else
									return;
							}
							rcSelect.Width = a;
							this.setRCs();
							this.Refresh();
						}
					}

				}
			}

		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			if (!CyvoLix.clsAppGlobals.RunMode)
			{
				this.ctrlOwner.SimMouseUp(e);
				return;
			}
			// Ends any edge drag; a caller-driven drag ends only through FinishMoveSelection.
			this.sizeType = enumSizeDir.None;
			this.Cursor = System.Windows.Forms.Cursors.Default;
		}
	}
}
