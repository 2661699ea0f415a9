using System.IO;

namespace TelreRo.Common
{
	public static class FileManager
	{
		/// <summary>Writes the bytes to the file; a full disk throws NotEnoughDiskSpaceException.</summary>
		public static void CreateFile(byte[] data, string fileName)
		{
			try
			{
				File.WriteAllBytes(fileName, data);
			}
			// ERROR_HANDLE_DISK_FULL and ERROR_DISK_FULL
			catch (IOException ex) when ((ex.HResult & 0xFFFF) == 39 || (ex.HResult & 0xFFFF) == 112)
			{
				throw new NotEnoughDiskSpaceException(fileName, ex);
			}
		}
	}
}
