using System;
using System.Drawing;

namespace CyvoLix
{
	/// <summary>
	/// One drawing on a page (line, circle, text, rotation ...), kept in a clsDrawingList and
	/// drawn again on every paint. name identifies it for replacing and removing; nActID is its
	/// numeric ID (the creating action's ID, or one from GetNewDrawingID; -1 = not yet given).
	/// </summary>
	[Serializable]
	public abstract class clsDrawing
	{
		public string name = "";
		public int nActID = -1;
		public bool bVisible = true;
		public Color color = Color.Black;
		public float width = 1f;

		public abstract void Draw(Graphics g);
		/// <summary>
		/// The kind of drawing, as shown to the user.
		/// </summary>
		public abstract string DrawingType { get; }
		public virtual clsDrawing Clone2()
		{
			return (clsDrawing)MemberwiseClone();
		}
		protected Pen MakePen()
		{
			return new Pen(color, width <= 0 ? 1f : width);
		}
		public override string ToString()
		{
			return name + " (" + DrawingType + ")";
		}
	}
}
