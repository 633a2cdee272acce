/*
 * Wraps System.IO.DirectoryInfo behind IDirectoryInfo, exposing its full path and listing its
 * files as FileInfo wrappers.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using PostSharp.Patterns.Diagnostics;

namespace powerJobs.Common {
	[ExcludeFromCodeCoverage]
	[Log(AttributeExclude = true)]
	public class DirectoryInfo : IDirectoryInfo {
		private readonly System.IO.DirectoryInfo _directoryInfo;

		#region Constructors
		public DirectoryInfo(System.IO.DirectoryInfo directoryInfo) {
			_directoryInfo = directoryInfo;
		}
		#endregion

		#region Properties
		public string FullName => _directoryInfo.FullName;
		#endregion

		#region Public methods
		/// <summary>
		/// System.IO reads the listing eagerly, but wrapping is deferred: each enumeration of the
		/// result creates new FileInfo wrappers.
		/// </summary>
		public IEnumerable<IFileInfo> GetFiles(string searchPattern) => _directoryInfo.GetFiles(searchPattern).Select(CreateFileInfo);
		#endregion

		#region Private methods
		private static FileInfo CreateFileInfo(System.IO.FileInfo f) => new FileInfo(f);
		#endregion
	}
}
