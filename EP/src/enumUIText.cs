namespace EP
{
	/// <summary>
	/// Indexes of the program's menu texts in frmMain.objUIMenu.
	/// </summary>
	public enum main
	{
		cmProperty = 0
	}
	public enum SPECIAL_MENUS
	{
		mnuPerformer = 1
	}
	/// <summary>
	/// Indexes of the builder's captions in CyvoLix.ep.objUIForms.
	/// </summary>
	public enum loc_bldr
	{
		methodMethodCap = 4,
		methodEventCap = 5
	}
}
