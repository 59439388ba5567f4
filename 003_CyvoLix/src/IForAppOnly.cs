namespace CyvoLix
{
	/// <summary>
	/// Marks a performer that serves the whole application rather than the page it is put on,
	/// such as the screen saver or the on-screen keyboard.
	/// </summary>
	public interface IForAppOnly
	{
	}
}
