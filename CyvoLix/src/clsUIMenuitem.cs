using System;
using System.Windows.Forms;

namespace CyvoLix
{
	/// <summary>
	/// An item of the menu that edits the UI texts of a form or performer: it names one text
	/// table and the object that shows those texts. Clicking it hands it to the host's
	/// translator (clsAppGlobals.OnTranslate), then lets the owner show the edited texts.
	/// </summary>
	public class clsUIMenuitem : MenuItem
	{
		public IUIText UIText;
		public object Owner;

		public clsUIMenuitem(string text, IUIText uiText, object owner)
			: base(text)
		{
			UIText = uiText;
			Owner = owner;
		}
		protected override void OnClick(EventArgs e)
		{
			base.OnClick(e);
			if (clsAppGlobals.OnTranslate != null && UIText != null)
			{
				clsAppGlobals.OnTranslate(this);
				UIText.SetUIText(Owner, EventArgs.Empty);
			}
		}
	}
}
