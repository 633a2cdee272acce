using System.Diagnostics.CodeAnalysis;

namespace powerJobs.Common {
	/// <summary>
	/// Testable wrapper around System.IO.FileInfo.
	/// </summary>
	[ExcludeFromCodeCoverage]
	public class FileInfo : IFileInfo {
		private readonly System.IO.FileInfo _fileInfo;

		#region Constructors
		public FileInfo(System.IO.FileInfo fileInfo) {
			_fileInfo = fileInfo;
		}
		#endregion
	}
}
