/*
 * Enumerations for axis movement and loading state, plus a parameterless void delegate.
 */
namespace EPStandardControls
{
	public enum enumMoveXYType {
		NoMove = 0,
		MoveX = 1,
		MoveY = 2,
		Both = 3
	}

	public enum enumLoadingStatus {
		NotLoaded = 0,
		Loading = 1,
		Loaded = 2,
		Removed = 3
	}

	public delegate void fnLoadPic();
}
