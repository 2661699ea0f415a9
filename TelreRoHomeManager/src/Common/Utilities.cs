using System;
using System.Diagnostics;
using System.IO;
using FirebirdSql.Data.FirebirdClient;
using TelreRo.Common.DAL;
using TelreRo.HomeManager;

namespace TelreRo.Common
{
	public static class Utilities
	{
		/// <summary>
		/// The image file as JPEG bytes (the program's own conversion); a file that is no image throws
		/// InvalidImageException.
		/// </summary>
		public static byte[] ReadBitmap2ByteArray(string fileName, bool reSize)
		{
			try
			{
				return ApplicationModel.ReadBitmap2ByteArray(fileName, reSize);
			}
			catch (ArgumentException ex)
			{
				throw new InvalidImageException(fileName, ex);
			}
		}

		/// <summary>The file's bytes; a file another process holds open throws FileInUseException.</summary>
		public static byte[] ReadFile2ByteArray(string fileName)
		{
			try
			{
				return File.ReadAllBytes(fileName);
			}
			catch (IOException ex) when ((ex.HResult & 0xFFFF) == 32)
			{
				throw new FileInUseException(fileName, ex);
			}
		}

		/// <summary>
		/// Opens the file with the desktop's default program for its type: through the shell on Windows,
		/// through xdg-open elsewhere (Mono's shell execute runs only programs there).
		/// </summary>
		public static void OpenFile(string fileName)
		{
			if (Environment.OSVersion.Platform == PlatformID.Unix)
			{
				Process.Start("xdg-open", "\"" + fileName + "\"");
			}
			else
			{
				Process.Start(new ProcessStartInfo(fileName) { UseShellExecute = true });
			}
		}

		/// <summary>Removes the record locks this client holds.</summary>
		public static void ReleaseRecordLocks(string clientGuid)
		{
			using (FbConnection connection = new FbConnection(TelreRoDatabase.ConnectionString))
			using (FbCommand command = new FbCommand("DELETE FROM tblRecordLocks WHERE ClientGUID = @ClientGUID", connection))
			{
				command.Parameters.Add("@ClientGUID", FbDbType.VarChar, 38).Value = clientGuid;
				connection.Open();
				command.ExecuteNonQuery();
			}
		}
	}
}
