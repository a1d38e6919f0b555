// Stand-in for MouseKeyboardLibrary's RECT, which no package registry serves: a window's
// rectangle on the screen.
namespace MouseKeyboardLibrary
{
	public struct RECT
	{
		public int Left;
		public int Top;
		public int Width;
		public int Height;
	}
}
