using System.Drawing;
using System.Windows.Forms;

namespace WelriRia
{
	/// <summary>
	/// Holds the smart card's icon; a SmartCard with no page to own it uses a hidden one as the
	/// form its events are raised through.
	/// </summary>
	public class FRMRes : Form
	{
		private PictureBox picSmartCard;

		public FRMRes()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FRMRes));
			picSmartCard = new PictureBox();
			picSmartCard.Image = (Image)resources.GetObject("picSmartCard.Image");
			picSmartCard.Location = new Point(40, 40);
			picSmartCard.SizeMode = PictureBoxSizeMode.AutoSize;
			Controls.Add(picSmartCard);
			ShowInTaskbar = false;
			Text = "Resources-SmartCard";
		}
	}
}
