/*
 * Draws Image onto a new bitmap of Width by Height with bicubic smoothing; with
 * PreserveAspectRatio, a zero side is worked out from the other.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace TelreRo.Common
{
	/// <summary>Draws an image at a new size; with PreserveAspectRatio one side is enough.</summary>
	public class ImageResize
	{
		public Image Image { get; set; }
		public bool PreserveAspectRatio { get; set; }
		public int Width { get; set; }
		public int Height { get; set; }

		public Image GetThumbnail()
		{
			int width = Width;
			int height = Height;
			// An 800x600 image with Width 200 and Height 0 gets a height of round(600*200/800) =
			// 150; with both sides set, or both zero, no side is derived.
			if (PreserveAspectRatio && width > 0 && height == 0)
			{
				height = (int)System.Math.Round((double)Image.Height * width / Image.Width);
			}
			else if (PreserveAspectRatio && height > 0 && width == 0)
			{
				width = (int)System.Math.Round((double)Image.Width * height / Image.Height);
			}
			Bitmap thumbnail = new Bitmap(width, height);
			using (Graphics g = Graphics.FromImage(thumbnail))
			{
				g.InterpolationMode = InterpolationMode.HighQualityBicubic;
				g.DrawImage(Image, 0, 0, width, height);
			}
			return thumbnail;
		}
	}
}
