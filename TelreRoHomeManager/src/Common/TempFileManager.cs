using System.IO;

namespace TelreRo.Common
{
	/// <summary>Writes files to open them: under the temporary folder, in SubFolderName\TempFileIdentifier.</summary>
	public static class TempFileManager
	{
		public static string SubFolderName { get; set; }
		public static string TempFileIdentifier { get; set; }

		/// <summary>Writes the bytes under the file's own name and returns the full path.</summary>
		public static string CreateFile(byte[] data, string fileName)
		{
			string folder = Path.Combine(Path.GetTempPath(), SubFolderName, TempFileIdentifier);
			Directory.CreateDirectory(folder);
			string path = Path.Combine(folder, Path.GetFileName(fileName));
			FileManager.CreateFile(data, path);
			return path;
		}
	}
}
