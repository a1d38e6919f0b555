#pragma warning disable 1591

using System;
using System.Drawing;
using MouseKeyboardLibrary;

/// <summary>
/// Captures an entire window and not just its client area.
/// </summary>
internal sealed class WindowCapture
{
	private WindowCapture()
	{
	}

	/// <summary>
	/// Asks the window to draw itself with PrintWindow, so this can work for windows that are
	/// covered.
	/// </summary>
	internal static System.Drawing.Bitmap CaptureWindowByPrintWindow(IntPtr handle)
	{
		System.Drawing.Bitmap returner = null;
		RECT winRect;
		// The return value is not checked; a failed call gives an empty rectangle and the bitmap
		// creation fails.
		Win32API.GetWindowRect(handle, out winRect);
		IntPtr hdc = IntPtr.Zero;
		IntPtr memdc = IntPtr.Zero;
		IntPtr bitmap = IntPtr.Zero;

		try
		{
			//get hdc for the window
			hdc = Win32API.GetWindowDC(handle);
			if (hdc != IntPtr.Zero)
			{
				//create memory (buffer) hdc
				memdc = Win32API.CreateCompatibleDC(hdc);
				if (memdc != IntPtr.Zero)
				{
					//create bitmap
					bitmap = Win32API.CreateCompatibleBitmap(hdc, winRect.Width, winRect.Height);
					if (bitmap != IntPtr.Zero)
					{
						//push the bitmap into the memdc
						Win32API.SelectObject(memdc, bitmap);
						NativeMethods.PrintWindow(handle, memdc, 0);
                        // FromHbitmap copies the pixels, so the GDI bitmap can be deleted right
                        // after.
                        returner = System.Drawing.Image.FromHbitmap(bitmap);
						// Each handle is reset once freed, so the finally block does not free it again.
						Win32API.DeleteObject(bitmap);
						bitmap = IntPtr.Zero;
					}
					Win32API.DeleteDC(memdc);
					memdc = IntPtr.Zero;
				}
				Win32API.ReleaseDC(handle, hdc);
				hdc = IntPtr.Zero;
			}
		}
		finally
		{
			//cleanup for bad Exception
			if (bitmap != IntPtr.Zero)
				Win32API.DeleteObject(bitmap);
			if (memdc != IntPtr.Zero)
				Win32API.DeleteDC(memdc);
			if (hdc != IntPtr.Zero)
				Win32API.ReleaseDC(handle, hdc);
		}
        return returner;
	}


    /// <summary>
    /// Sends WM_PRINT, which only works for windows that handle that message.
    /// </summary>
    internal static System.Drawing.Bitmap CaptureWindowByMessage(IntPtr handle)
    {
        System.Drawing.Bitmap returner = null;
        RECT winRect;
        Win32API.GetWindowRect(handle, out winRect);
        IntPtr hdc = IntPtr.Zero;
        IntPtr memdc = IntPtr.Zero;
        IntPtr bitmap = IntPtr.Zero;

        try
        {
            // get hdc for the window
            hdc = Win32API.GetWindowDC(handle);
            if (hdc != IntPtr.Zero)
            {
                // create memory (buffer) hdc
                memdc = Win32API.CreateCompatibleDC(hdc);
                if (memdc != IntPtr.Zero)
                {
                    // create bitmap
                    bitmap = Win32API.CreateCompatibleBitmap(hdc, winRect.Width, winRect.Height);
                    if (bitmap != IntPtr.Zero)
                    {
                        // push the bitmap into the memdc
                        Win32API.SelectObject(memdc, bitmap);
                        // WM_PRINT with PRF_NONCLIENT | PRF_CLIENT | PRF_ERASEBKGND | PRF_CHILDREN | PRF_OWNED
                        NativeMethods.SendMessage(handle, 0x0317, memdc.ToInt32(), 0x3E);
                        returner = System.Drawing.Image.FromHbitmap(bitmap);
                        // Each handle is reset once freed, so the finally block does not free it
                        // again.
                        Win32API.DeleteObject(bitmap);
                        bitmap = IntPtr.Zero;
                    }
                    Win32API.DeleteDC(memdc);
                    memdc = IntPtr.Zero;
                }
                Win32API.ReleaseDC(handle, hdc);
                hdc = IntPtr.Zero;
            }
        }
        finally
        {
            //cleanup for bad Exception
            if (bitmap != IntPtr.Zero)
                Win32API.DeleteObject(bitmap);
            if (memdc != IntPtr.Zero)
                Win32API.DeleteDC(memdc);
            if (hdc != IntPtr.Zero)
                Win32API.ReleaseDC(handle, hdc);
        }
        return returner;
    }


    /// <summary>
    /// Captures a window by copying its device context.
    /// </summary>
    /// <param name="handle">handle to window</param>
    /// <returns>bitmap of captured window (or null)</returns>
    internal static System.Drawing.Bitmap CaptureWindowByBitBlt(IntPtr handle)
    {
        // Copies what is on screen in the window area, so covering windows appear in the image.
        Bitmap returner = null;
        
        // capture with bounds
        RECT winRect;
        bool success = Win32API.GetWindowRect(handle, out winRect);
        // Returns null early for a failed lookup or an empty window, before any GDI resource is
        // taken.
        if (!success || winRect.Height == 0 || winRect.Width == 0)
        {
            return null;
        }
        int windowWidth = winRect.Width;
        int windowHeight = winRect.Height;
        IntPtr hdc = IntPtr.Zero;
        IntPtr memdc = IntPtr.Zero;
        IntPtr bitmap = IntPtr.Zero;

        try
        {
            // These results are not checked; only the bitmap handle decides whether copying
            // happens.
            hdc = Win32API.GetWindowDC(handle);
            memdc = Win32API.CreateCompatibleDC(hdc);
            bitmap = Win32API.CreateCompatibleBitmap(hdc, windowWidth, windowHeight);
            if (bitmap != IntPtr.Zero)
            {
                // The original bitmap is kept so it can be put back before the new one is read or
                // deleted.
                IntPtr stockBitmap = Win32API.SelectObject(memdc, bitmap);

                // SRCCOPY | CAPTUREBLT; the source point is relative to the window DC, so the copy
                // starts at the window's top-left corner.
                Win32API.BitBlt(memdc, 0, 0, windowWidth, windowHeight, hdc, 0, 0,
                    0x40CC0020);

                // The bitmap must be deselected first, because a bitmap still selected into a DC
                // cannot be deleted.
                Win32API.SelectObject(memdc, stockBitmap);
                returner = System.Drawing.Image.FromHbitmap(bitmap);
            }
        }
        finally
        {
            // Each handle is freed exactly once, here, whether or not the copy succeeded.
            if (hdc != IntPtr.Zero) Win32API.ReleaseDC(handle, hdc);
            if (memdc != IntPtr.Zero) Win32API.DeleteDC(memdc);
            if (bitmap != IntPtr.Zero) Win32API.DeleteObject(bitmap);
        }
        return returner;
    }

}
#pragma warning restore 1591
