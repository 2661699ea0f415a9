using System.Drawing;

namespace TelreRo.HomeManager.Properties
{
	/// <summary>
	/// The toolbar and menu images. The program's art is missing: each is a blank 16x16 placeholder.
	/// </summary>
	public static class Resources
	{
		public static Bitmap attach16 { get { return new Bitmap(16, 16); } }
		public static Bitmap openfolder16 { get { return new Bitmap(16, 16); } }
		public static Bitmap Delete16 { get { return new Bitmap(16, 16); } }
		public static Bitmap filesave16 { get { return new Bitmap(16, 16); } }
	}
}
