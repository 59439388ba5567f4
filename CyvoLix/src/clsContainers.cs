/*
 * Maps a screen point back to the designer under it by tracking each designer's windows and screen
 * area. clsContainers keeps a growing array of clsContainerItem entries, each holding a designer,
 * its main window handle, any tab sub-window handles and its client rectangle in screen
 * coordinates. Lookup first asks Windows which window is at the point and matches handles, then
 * falls back to the first entry's rectangle.
 */
using System.Windows.Forms;
using System.Drawing;

namespace CyvoLix
{
	public class clsContainerItem
    {
        public clsEPDesigner designer;
        public Rectangle rc;
        public bool bCurrent;
		public int wndHandle = 0; // Handle of the window the designer uses, almost always the parent of the designer
		public int[] SubWindows = null; // If designer is using a TabControl, sub-tabs are windows of us - add them here
        public clsContainerItem(clsEPDesigner ds, bool bMain, int handle)
        {
            designer = ds;
            bCurrent = bMain;
            wndHandle = handle;
            // The rectangle is captured once here in screen coordinates; later moves or resizes of
            // the control are not reflected.
            rc = ds.Ctrl.RectangleToScreen(ds.Ctrl.ClientRectangle);
        }
        public void AddSubWindow(int h)
        {
            int n;
            if(SubWindows == null)
            {
                SubWindows = new int[1];
                n = 0;
            }
            else
            {
                n = SubWindows.Length;
                int[] va = new int[n+1];
                for (int i = 0; i < n; i++)
                {
                    if (SubWindows[i] == h)
                        return; // Already in the list
                    va[i] = SubWindows[i];
                }
                // Only reached when h was not found, so adding an existing handle leaves the array
                // untouched.
                SubWindows = va;
            }
            // Add window to the end of the list
            SubWindows[n] = h;
        }
		/// <summary>
		/// True for the main window handle or any registered sub-window handle.
		/// </summary>
		public bool IsMe(int h)
		{
			if (h == wndHandle)
				return true;
			if (SubWindows != null)
				for (int i = 0; i < SubWindows.Length; i++)
					if (h == SubWindows[i])
						return true;
			return false;
		}
    }
    public class clsContainers
    {
        public clsContainerItem curItem = null;
        public clsContainerItem[] designers = null;
        public clsContainers()
        {
        }
        public clsContainerItem AddItem(clsEPDesigner ds, bool bMain, int handle)
        {
            int n;
            if (designers == null)
            {
                designers = new clsContainerItem[1];
                n = 0;
            }
            else
            {
                n = designers.Length;
                clsContainerItem[] va = new clsContainerItem[n + 1];
                for (int i = 0; i < n; i++)
                    va[i] = designers[i];
                designers = va;
            }
            designers[n] = new clsContainerItem(ds, bMain, handle);
            // Only a main entry becomes current; earlier entries keep their own bCurrent flag.
            if (bMain)
                curItem = designers[n];
            return designers[n];
        }
        public clsContainerItem GetItemFromPoint(Point p)
        {
            clsContainerItem medsg = null;
            bool b = false;
            if (designers != null)
            {
                int n = clsWin32EP.WindowFromPoint(p);
                if (n != 0)
                {
					for (int j = 0; j < designers.Length; j++)
						if (designers[j].IsMe(n))
						{
							medsg = designers[j];
							b = true;
							break;
						}
                }
            }
            // With no handle match, only the first entry's rectangle is tested, inclusively on
            // every edge: for rc at (100,100) sized 50x50, Right is 150, so point (150,120) still
            // matches.
            if (!b && designers != null)
            {
                if (p.X >= designers[0].rc.Left && p.X <= designers[0].rc.Right
                 && p.Y >= designers[0].rc.Top && p.Y <= designers[0].rc.Bottom)
                    medsg = designers[0];
            }
            return medsg;
        }
    }
}
