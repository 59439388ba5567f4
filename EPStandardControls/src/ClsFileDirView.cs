/*
 * Enumerations for showing files, folders or both, a file's kind, and view layout.
 */
namespace EPStandardControls
{
	public enum enumFEShowType
	{
		FileOnly = 0,
		FolderOnly = 1,
		Both = 2
	}

	public enum enumFileType
	{
		Unknown = 0,
		Image = 1,
		Icon = 2
	}

	public enum enumViewType
	{
		VT_Details = 0,
		VT_Thumb = 1,
		VT_Icons = 2,
		VT_List = 3
	}
}
