// Stand-in for MouseKeyboardLibrary's Win32API, which no package registry serves, and for the
// user32 and gdi32 calls behind it, which these machines lack. A window is a Windows Forms control,
// a device context is one of this class's own small handles, and a bitmap is the GDI+ image behind
// a System.Drawing.Bitmap, kept alive until DeleteObject.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace MouseKeyboardLibrary
{
	public static class Win32API
	{
		private sealed class DeviceContext
		{
			internal Control Window;
			internal IntPtr Selected;
		}

		private static readonly Dictionary<IntPtr, DeviceContext> deviceContexts = new Dictionary<IntPtr, DeviceContext>();
		private static readonly Dictionary<IntPtr, Bitmap> bitmaps = new Dictionary<IntPtr, Bitmap>();
		private static int lastDeviceContext;

		// Mono's Image.FromHbitmap reads the handle as a GDI+ image; GetHbitmap would give a copy.
		private static readonly FieldInfo nativeImage = typeof(Image).GetField("nativeObject", BindingFlags.Instance | BindingFlags.NonPublic);

		public static bool GetWindowRect(IntPtr hWnd, out RECT rect)
		{
			rect = new RECT();
			Control window = Control.FromHandle(hWnd);
			if (window == null)
				return false;
			Rectangle bounds = window.Parent == null ? window.Bounds : window.Parent.RectangleToScreen(window.Bounds);
			rect.Left = bounds.Left;
			rect.Top = bounds.Top;
			rect.Width = bounds.Width;
			rect.Height = bounds.Height;
			return true;
		}

		public static IntPtr GetWindowDC(IntPtr hWnd)
		{
			Control window = Control.FromHandle(hWnd);
			return window == null ? IntPtr.Zero : NewDeviceContext(window);
		}

		public static IntPtr CreateCompatibleDC(IntPtr hdc)
		{
			return NewDeviceContext(null);
		}

		public static IntPtr CreateCompatibleBitmap(IntPtr hdc, int width, int height)
		{
			if (width <= 0 || height <= 0)
				return IntPtr.Zero;
			Bitmap bitmap = new Bitmap(width, height);
			IntPtr handle = (IntPtr)nativeImage.GetValue(bitmap);
			bitmaps[handle] = bitmap;
			return handle;
		}

		/// <summary>
		/// Selects a bitmap into a device context and returns the one selected before.
		/// </summary>
		public static IntPtr SelectObject(IntPtr hdc, IntPtr hgdiobj)
		{
			DeviceContext dc;
			if (!deviceContexts.TryGetValue(hdc, out dc))
				return IntPtr.Zero;
			IntPtr previous = dc.Selected;
			dc.Selected = hgdiobj;
			return previous;
		}

		/// <summary>
		/// Copies from the screen; the source coordinates are relative to the source window's top-left
		/// corner.
		/// </summary>
		public static bool BitBlt(IntPtr hdcDest, int xDest, int yDest, int width, int height, IntPtr hdcSrc, int xSrc, int ySrc, int rop)
		{
			Bitmap target = SelectedBitmap(hdcDest);
			DeviceContext source;
			RECT origin;
			if (target == null || !deviceContexts.TryGetValue(hdcSrc, out source) || !GetWindowRect(source.Window.Handle, out origin))
				return false;
			using (Graphics graphics = Graphics.FromImage(target))
				graphics.CopyFromScreen(origin.Left + xSrc, origin.Top + ySrc, xDest, yDest, new Size(width, height));
			return true;
		}

		public static bool DeleteObject(IntPtr hObject)
		{
			return Free(hObject);
		}

		public static bool DeleteDC(IntPtr hdc)
		{
			return Free(hdc);
		}

		public static int ReleaseDC(IntPtr hWnd, IntPtr hDC)
		{
			return Free(hDC) ? 1 : 0;
		}

		internal static Bitmap SelectedBitmap(IntPtr hdc)
		{
			DeviceContext dc;
			Bitmap bitmap = null;
			if (deviceContexts.TryGetValue(hdc, out dc))
				bitmaps.TryGetValue(dc.Selected, out bitmap);
			return bitmap;
		}

		private static IntPtr NewDeviceContext(Control window)
		{
			IntPtr handle = new IntPtr(++lastDeviceContext);
			deviceContexts[handle] = new DeviceContext { Window = window };
			return handle;
		}

		/// <summary>
		/// A handle that is already gone fails and changes nothing.
		/// </summary>
		private static bool Free(IntPtr handle)
		{
			Bitmap bitmap;
			if (bitmaps.TryGetValue(handle, out bitmap))
			{
				bitmaps.Remove(handle);
				bitmap.Dispose();
				return true;
			}
			return deviceContexts.Remove(handle);
		}
	}
}
