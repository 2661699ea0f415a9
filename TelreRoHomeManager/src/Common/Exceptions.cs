using System;

namespace TelreRo.Common
{
	/// <summary>A file that should hold an image could not be read as one.</summary>
	public class InvalidImageException : Exception
	{
		public InvalidImageException(string fileName, Exception inner)
			: base("The file is not a readable image: " + fileName, inner) { }
	}

	/// <summary>A file could not be read because another process holds it open.</summary>
	public class FileInUseException : Exception
	{
		public FileInUseException(string fileName, Exception inner)
			: base("The file is in use by another process: " + fileName, inner) { }
	}

	/// <summary>A file could not be written because its disk is full.</summary>
	public class NotEnoughDiskSpaceException : Exception
	{
		public NotEnoughDiskSpaceException(string fileName, Exception inner)
			: base("Not enough disk space to write " + fileName, inner) { }
	}
}
