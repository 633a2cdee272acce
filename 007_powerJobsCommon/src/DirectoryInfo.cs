using System.Diagnostics.CodeAnalysis;
using PostSharp.Patterns.Diagnostics;

namespace powerJobs.Common {
	/// <summary>
	/// Thin wrapper over System.IO.DirectoryInfo so callers can be tested against IDirectoryInfo.
	/// </summary>
	[ExcludeFromCodeCoverage]
	[Log(AttributeExclude = true)]
	public class DirectoryInfo : IDirectoryInfo {
		private readonly System.IO.DirectoryInfo _directoryInfo;

		#region Private methods
		/// <summary>
		/// Wraps each framework file so results are exposed as IFileInfo.
		/// </summary>
		private static FileInfo CreateFileInfo(System.IO.FileInfo f) => new FileInfo(f);
		#endregion
	}
}
