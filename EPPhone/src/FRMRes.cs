using System.Drawing;
using System.Windows.Forms;

namespace EPPhone
{
	/// <summary>
	/// Holds the phone dialer's icon; a PhoneDialer with no page to own it uses a hidden one as the
	/// form its hang-up is handed to.
	/// </summary>
	public class FRMRes : Form
	{
		private PictureBox picPhone;

		public FRMRes()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FRMRes));
			picPhone = new PictureBox();
			picPhone.Image = (Image)resources.GetObject("picPhone.Image");
			picPhone.Location = new Point(24, 32);
			picPhone.SizeMode = PictureBoxSizeMode.AutoSize;
			Controls.Add(picPhone);
			ShowInTaskbar = false;
			Text = "Resources-Phone";
		}
	}
}
