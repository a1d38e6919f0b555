// Stand-in for the user32 calls PrintWindow and SendMessage, which these machines lack: the window,
// a Windows Forms control, draws itself and its children into the bitmap selected in the device
// context.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace MouseKeyboardLibrary
{
	public static class NativeMethods
	{
		private const int WM_PRINT = 0x0317;

		public static bool PrintWindow(IntPtr hwnd, IntPtr hdcBlt, uint nFlags)
		{
			return DrawWindow(hwnd, hdcBlt);
		}

		/// <summary>
		/// Only WM_PRINT is handled; the device context comes in wParam.
		/// </summary>
		public static IntPtr SendMessage(IntPtr hWnd, int msg, int wParam, int lParam)
		{
			return msg == WM_PRINT && DrawWindow(hWnd, new IntPtr(wParam)) ? new IntPtr(1) : IntPtr.Zero;
		}

		private static bool DrawWindow(IntPtr hWnd, IntPtr hdc)
		{
			Control window = Control.FromHandle(hWnd);
			Bitmap target = Win32API.SelectedBitmap(hdc);
			if (window == null || target == null)
				return false;
			Draw(window, target, Point.Empty);
			return true;
		}

		/// <summary>
		/// Mono's DrawToBitmap leaves out the child controls, so each draws itself at its place, the
		/// topmost last.
		/// </summary>
		private static void Draw(Control window, Bitmap target, Point origin)
		{
			window.DrawToBitmap(target, new Rectangle(origin, window.Size));
			for (int i = window.Controls.Count - 1; i >= 0; i--)
			{
				Control child = window.Controls[i];
				if (child.Visible)
					Draw(child, target, new Point(origin.X + child.Left, origin.Y + child.Top));
			}
		}
	}
}
