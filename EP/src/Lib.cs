/*
 * Models item libraries kept as .eplib database files in a Lib folder beside the executable, plus
 * the link shapes drawn on a map form. LibItem stands for a whole library and builds SQL for its
 * top-level categories and all of its items. LibCat stands for one category: it opens its root
 * library's file through Parent and builds SQL limited to its CatID. Library keeps a count and
 * numbered file entries through its EPAppReg base. LinkCircle draws a link from an object to
 * itself, and MapLinkList holds LinkLine objects and creates, finds, paints and offsets them as a
 * group.
 */
using System;
using System.Data.SqlClient;
using System.Windows.Forms;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.IO;

using CyvoLix;


namespace EP
{
	public class LibItem
	{
        public string sDir;
		public string Name="";

        public LibItem()
        {
            // Every library lives in a "Lib" folder next to the running executable, so a Name of
            // "Shapes" gives DBFile "<exe folder>\Lib\Shapes.eplib".
            sDir = Path.Combine(Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath), "Lib");
        }
		
		/// <summary>
		/// Opens a new ADODB connection on DBFile for each call and reads the ItemType column of
		/// the row whose ItemID matches.
		/// </summary>
		public int ItemType(int itemID)
		{
			ADODB adoCon = new ADODB(DBFile);
			string sSQL = "SELECT ItemType From Library WHERE ItemID=" + itemID.ToString();
			return adoCon.Get1Int32(sSQL);
		}
		
		public string DBFile
		{
			get
			{
                return sDir + "\\" + Filename + ".eplib";
			}
		}

		public virtual string Filename
		{
			get
			{
				return Name;
			}
		}

		public virtual string CatQuery()
		{
			return "SELECT CatID, CatName FROM Category WHERE ParentID is NULL";
		}
		public virtual string CatCheck(string sName)
		{
			// Single quotes are doubled so a name such as Kid's becomes the SQL literal 'Kid''s';
			// a root library only checks categories whose ParentID is NULL.
			return "SELECT CatID FROM Category WHERE ParentID is NULL AND CatName='" + sName.Replace("'", "''") + "'";
		}
		public virtual string AddCat(string sName)
		{
			return "INSERT INTO Category (CatName) VALUES ('" + sName.Replace("'", "''") + "')";
		}
		public virtual string ItemQuery(string catIDs)
		{
			// At the library level catIDs is ignored and every item is listed, sorted by name.
			return "SELECT ItemID, ItemName, ItemDescription FROM Library ORDER By ItemName";
		}

	}

	/// <summary>
	/// A category node in the tree; CatID selects its Category row, and Parent links it back toward
	/// the library that owns the database file.
	/// </summary>
	public class LibCat : LibItem
	{
		public LibItem Parent = null;
		public int CatID=0;
		public LibCat(LibItem p)
		{
			Parent = p;
		}
		
		public override string Filename
		{
			get
			{
				// Parent may itself be a LibCat, so the lookup climbs until it reaches the root,
				// and every category in the tree resolves to the same .eplib file.
				if (Parent != null)
				{
					return Parent.Filename;
				}
				return Name;
			}
		}
		
		public override string CatQuery()
		{
			return "SELECT CatID, CatName FROM Category WHERE ParentID=" + CatID.ToString();
		}
		public override string CatCheck(string sName)
		{
			return "SELECT CatID FROM Category WHERE ParentID=" + CatID.ToString() + " AND CatName='" + sName.Replace("'", "''") + "'";
		}
		public override string AddCat(string sName)
		{
			return "INSERT INTO Category (ParentID,CatName) VALUES (" + CatID.ToString() + ",'" + sName.Replace("'", "''") + "')";
		}
		/// <summary>
		/// Removes only the Category rows one level below this one; deeper descendants are not
		/// reached by this statement.
		/// </summary>
		public void DeleteChildren()
		{
			ADODB adoCon = new ADODB(DBFile);
			string sSQL = "DELETE FROM Category WHERE ParentID=" + CatID.ToString();
			adoCon.ExecuteSQL(sSQL);
		}
		public void Delete()
		{
			ADODB adoCon = new ADODB(DBFile);
			string sSQL = "DELETE FROM Category WHERE CatID=" + CatID.ToString();
			adoCon.ExecuteSQL(sSQL);
		}

		/// <summary>
		/// catIDs is a comma-separated list appended after this CatID, so CatID 5 with "7,9" gives
		/// IN (5,7,9) and an empty string gives IN (5). DISTINCT stops an item filed under several
		/// of those categories from appearing twice.
		/// </summary>
		public override string ItemQuery(string catIDs)
		{
			string sSQL;
			sSQL="SELECT DISTINCT Library.ItemID, Library.ItemName, Library.ItemDescription FROM Library INNER JOIN CatLib ON Library.ItemID=catLib.ItemID WHERE CatLib.CatID IN (" + CatID.ToString();
			if (catIDs.Length>0)
			{
				sSQL+=","+catIDs;
			}
			sSQL+=") ORDER By Library.ItemName";
			return sSQL;
		}

	}

	/// <summary>
	/// Library slots are stored under a "Library" section: a Count value plus keys Lib0, Lib1 and
	/// so on, so index 2 reads and writes "Lib2". GetLib and SetLib do not compare the index with
	/// Count.
	/// </summary>
	public class Library : EPAppReg
	{
		private const string VAL_COUNT = "Count";
		private const string VAL_LIB = "Lib";

		public Library()
			: base ("Library")
		{
		}
		public int Count
		{
			get
			{
				return GetRegValueInt(VAL_COUNT);
			}
			set
			{
				SetRegValue(VAL_COUNT, value);
			}
		}

		public string GetLib(int Index)
		{
			return GetRegValueString(VAL_LIB + Index.ToString());
		}

		public void SetLib(int Index, string sFile)
		{
			SetRegValue(VAL_LIB + Index.ToString(), sFile);
		}
	}

	/// <summary>
	/// A link from a map object back to itself, drawn as a circle with a gap at the bottom, a dot
	/// where the arc starts and an arrowhead where it ends.
	/// </summary>
	public class LinkCircle : LinkLine
	{
		protected int nCircleSize=30;
		protected int nCirCleSize2=60;
		protected int nCircleSizeS=900;
		protected double angle=30;
		protected double arrowAngle=70;

		/// <summary>
		/// Both ends share one anchor point, since a self-link has no second object to reach.
		/// </summary>
		public LinkCircle()
		{
			px0=px1;
			py0=py1;
		}

		public override bool Highlighted
		{
			get
			{
				return base.Highlighted;
			}
			set
			{
				base.Highlighted=value;
				if (Owner!=null && !Owner.IsDisposed)
				{
					// Repaints the circle's bounding square, 2*radius across, with one pixel of
					// margin on each side.
					Owner.Invalidate(new Rectangle((int)(x0-nCircleSize)-1,(int)(y0-nCircleSize)-1, nCirCleSize2+2, nCirCleSize2+2));
				}
			}
		}
		public override void Draw(Graphics g)
		{
			// With the default angle of 30 the arc starts at 120 degrees and sweeps 300 degrees
			// clockwise on screen, ending at 60, which leaves a 60 degree gap centred on the
			// bottom.
			g.DrawArc(pen, (int)(x0-nCircleSize),(int)(y0-nCircleSize),nCirCleSize2,nCirCleSize2, (int)(90+angle),(int)(360-2*angle));
			g.FillPolygon(br,pts);
			g.FillEllipse(br,xStart-dotSize/2,yStart-dotSize/2, dotSize,dotSize);
		}
		/// <summary>
		/// The dot at the start of the arc and the arrow head at its end, either side of the gap.
		/// </summary>
		protected override void Calculate()
		{
			x0=px0;
			y0=py0;
			// With radius 30 and angle 30: a0 is 120 degrees, so the dot sits at about (x0-15,
			// y0+25). a1 is 60 degrees, so the arrow tip sits at about (x0+15, y0+25). b is -10
			// degrees, and the two barbs run 10 pixels out at b plus and minus 0.4 radians.
			double a0=(90+angle)*Math.PI/180, a1=(90-angle)*Math.PI/180, b=a1-arrowAngle*Math.PI/180;
			xStart=(int)(x0+nCircleSize*Math.Cos(a0));
			yStart=(int)(y0+nCircleSize*Math.Sin(a0));
			xEnd=(int)(x0+nCircleSize*Math.Cos(a1));
			yEnd=(int)(y0+nCircleSize*Math.Sin(a1));
			pts[0]=new Point(xEnd,yEnd);
			pts[1]=new Point((int)(xEnd+10*Math.Cos(b-0.4)),(int)(yEnd+10*Math.Sin(b-0.4)));
			pts[2]=new Point((int)(xEnd+10*Math.Cos(b+0.4)),(int)(yEnd+10*Math.Sin(b+0.4)));
		}
		
		/// <summary>
		/// Moving either end moves the whole circle, so both stored points take the new position
		/// before the shapes are recomputed.
		/// </summary>
		public override void SetEnd(double x, double y)
		{
			px1=x;
			py1=y;
			px0=x;
			py0=y;
			Calculate();
		}
		public override void Shift()
		{
			// empty method, don't want to shift
		}

		public override bool HitTest(int x,int y)
		{
			// ht equals d*d - r*r, where d is the distance to the centre. Accepting |ht| < 2r
			// keeps the point within about one pixel of the ring: for r 30, d*d must lie between
			// 840 and 960, so d lies between about 29 and 31. The gap is tested like the rest of
			// the ring.
			ht=(x-x0)*(x-x0)+(y-y0)*(y-y0)-nCircleSizeS;
			if (ht>-nCirCleSize2 && ht<nCirCleSize2)
			{
				return true;
			}
			return false;
		}

		public int CircleSize
		{
			get
			{
				return nCircleSize;
			}
			// The doubled and squared copies are kept in step here, because drawing, invalidation
			// and HitTest read them directly.
			set
			{
				nCircleSize=value;
				nCirCleSize2=nCircleSize*2;
				nCircleSizeS=nCircleSize*nCircleSize;
			}
		}
	}

    /// <summary>
    /// An ArrayList limited to LinkLine objects by the Add override, so the loops below can hand
    /// every call on to each link.
    /// </summary>
    public class MapLinkList : ArrayList
    {
        public event EventHandler  OnLinkObjMouseDown = null;

        public MapLinkList()
        {
        }

        public void OnPaint(PaintEventArgs e)
        {
            int n = this.Count;
            for (int i = 0; i < n; i++)
            {
                LinkLine item = this[i] as LinkLine;
                if (item != null)
                {
                    item.Draw(e.Graphics);
                }
            }
        }
        /// <summary>
        /// Returns the first link in list order that claims the point, so earlier links win where
        /// links overlap.
        /// </summary>
        public LinkLine HitTest(int x, int y)
        {
            {
                int n = this.Count;
                for (int i = 0; i < n; i++)
                {
                    LinkLine item = this[i] as LinkLine;
                    if (item != null)
                    {
                        if (item.HitTest(x, y))
                        {
                            return (item);
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// An existing link with the same source and destination IDs is returned unchanged, without
        /// wiring its event a second time.
        /// </summary>
        public LinkLine CreateMapItem(Form frmMap, MapObject source, MapObject dest)
        {
            LinkLine item;
            item = FindLinkObject(source.PageID, source.ControlID, dest.PageID, dest.ControlID);
            if (item == null)
            {
                // The objects are compared by reference, and a link from an object to itself gets
                // the circle shape.
                if (source == dest)
                {
                    item = new LinkCircle();
                }
                else
                {
                    item = new LinkLine();
                }
                item.SetDrawOwner(frmMap);
                item.AssignMapObjects(source, dest);
                item.OnDrawMouseDown += new EventHandler(item_OnDrawMouseDown);

                this.Add(item);
                // The reverse lookup is skipped when both ends share IDs, since it would then find
                // the item just added. When an opposite-direction link exists the new one is
                // shifted; for LinkCircle, Shift does nothing.
                if (source.PageID != dest.PageID || source.ControlID != dest.ControlID)
                {
                    // check reverse connection
                    LinkLine LinkReverse = FindLinkObject(dest.PageID, dest.ControlID, source.PageID, source.ControlID);
                    if (LinkReverse != null)
                    {
                        item.Shift();
                    }
                }
            }

            return (item);
        }
        public void OnOwnerScroll()
        {
            int n = this.Count;
            for (int i = 0; i < n; i++)
            {
                LinkLine item = this[i] as LinkLine;
                if (item != null)
                {
                    item.OnOwnerScroll();
                }
            }
        }
        public void SetOffsetX(int dx)
        {
            int n = this.Count;
            for (int i = 0; i < n; i++)
            {
                LinkLine item = this[i] as LinkLine;
                if (item != null)
                {
                    item.OffsetX = dx;
                }
            }
        }
        public void SetOffsetY(int dy)
        {
            int n = this.Count;
            for (int i = 0; i < n; i++)
            {
                LinkLine item = this[i] as LinkLine;
                if (item != null)
                {
                    item.OffsetY = dy;
                }
            }

        }
       /// <summary>
       /// Matching depends on direction: A to B and B to A are separate links.
       /// </summary>
       public LinkLine FindLinkObject(int SourcePageID, int SourceControlID, int DestPageID, int DestControlID)
        {
            int n = this.Count;
            for (int i = 0; i < n; i++)
            {
                LinkLine item = this[i] as LinkLine;
                if (item != null)
                {
                    if (item.objStart.PageID == SourcePageID && item.objStart.ControlID == SourceControlID
                    && item.objEnd.PageID == DestPageID && item.objEnd.ControlID == DestControlID)
                    {
                        return (item);
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// Anything that is not a LinkLine throws, which keeps the list homogeneous for the casts
        /// elsewhere.
        /// </summary>
        public override int Add(Object value)
        {
            if (value is LinkLine)
            {
                LinkLine mapItem = value as LinkLine;
                return (base.Add(mapItem));
            }
            else
            {
                throw new Exception("Invalid map link item");
            }
        }
        /// <summary>
        /// Forwards each link's mouse-down with the link itself as sender, so one subscriber can
        /// handle every link.
        /// </summary>
        private void item_OnDrawMouseDown(object sender, EventArgs e)
        {
            if (OnLinkObjMouseDown != null)
            {
                OnLinkObjMouseDown(sender, e);
            }
        }
        public void ClearHighlight()
        {
            int n = this.Count;
            for (int i = 0; i < n; i++)
            {
                LinkLine item = this[i] as LinkLine;
                if (item != null)
                {
                    // Only links that are highlighted go through the setter, so LinkCircle's
                    // override repaints only circles whose state actually changes.
                    if (item.Highlighted)
                    {
                        item.Highlighted = false;
                    }
                }
            }
        }

    }
}
