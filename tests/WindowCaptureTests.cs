using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Xunit;

public class WindowCaptureTests
{
	[Fact]
	public void EachCaptureGivesTheWindowsSizeAndPixels()
	{
		Color colour = Color.FromArgb(0, 128, 255);
		Color childColour = Color.FromArgb(255, 64, 0);
		Func<IntPtr, Bitmap>[] captures = { WindowCapture.CaptureWindowByPrintWindow, WindowCapture.CaptureWindowByMessage, WindowCapture.CaptureWindowByBitBlt };
		using (Form form = new Form())
		{
			// Without a border, the window size equals the client area, so pixel coordinates match
			// the form.
			form.FormBorderStyle = FormBorderStyle.None;
			form.StartPosition = FormStartPosition.Manual;
			form.Bounds = new Rectangle(120, 80, 200, 150);
			form.BackColor = colour;
			form.Controls.Add(new Panel { Bounds = new Rectangle(20, 20, 40, 30), BackColor = childColour });
			form.Show();
			// Pump messages for about a second so the form paints before capture.
			for (int i = 0; i < 20; i++)
			{
				Application.DoEvents();
				Thread.Sleep(50);
			}
			foreach (Func<IntPtr, Bitmap> capture in captures)
			{
				using (Bitmap image = capture(form.Handle))
				{
					Assert.Equal(form.Size, image.Size);
					// These are two corners and the centre of the 200 by 150 form.
					foreach (Point point in new[] { new Point(2, 2), new Point(100, 75), new Point(197, 147) })
						Assert.Equal(colour.ToArgb(), image.GetPixel(point.X, point.Y).ToArgb());
					// (40, 35) is the panel's centre (20+20, 20+15), so child windows must be
					// captured too.
					Assert.Equal(childColour.ToArgb(), image.GetPixel(40, 35).ToArgb());
				}
				// A zero handle gives null instead of throwing.
				Assert.Null(capture(IntPtr.Zero));
			}
		}
	}
}
