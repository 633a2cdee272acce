/*
 * Wraps System.IO.FileInfo behind IFileInfo. Properties forward to the wrapped object, while
 * Directory, GetAccessControl and CopyTo return new wrappers around their results. Text is read
 * and written through System.IO.File using the file's full path.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Text;

namespace powerJobs.Common {
	[ExcludeFromCodeCoverage]
	public class FileInfo : IFileInfo {
		private readonly System.IO.FileInfo _fileInfo;

		#region Constructors
		public FileInfo(System.IO.FileInfo fileInfo) {
			_fileInfo = fileInfo;
		}
		public FileInfo(string fileName) : this(new System.IO.FileInfo(fileName)) {
		}
		#endregion

		#region Properties
		/// <summary>
		/// System.IO.FileInfo caches Exists when the object is created or refreshed, and nothing
		/// here refreshes it.
		/// </summary>
		public bool Exists => _fileInfo.Exists;
		public string FullName => _fileInfo.FullName;
		public string Name => _fileInfo.Name;
		public string Extension => _fileInfo.Extension;
		public IDirectoryInfo Directory => new DirectoryInfo(_fileInfo.Directory);
		#endregion

		#region Public methods
		public ICommonObjectSecurity GetAccessControl() => new CommonObjectSecurityImpl(_fileInfo.GetAccessControl());
		public IFileInfo CopyTo(string destination, bool overwrite) => new FileInfo(_fileInfo.CopyTo(destination, overwrite));
		public string ReadAllText() => System.IO.File.ReadAllText(_fileInfo.FullName);
		/// <summary>
		/// Create opens a FileStream; disposing it at once leaves an empty file and releases the
		/// handle.
		/// </summary>
		public void Create() => _fileInfo.Create().Dispose();
		public void Delete() => _fileInfo.Delete();
		public void WriteAllLines(IEnumerable<string> lines, Encoding encoding) => System.IO.File.WriteAllLines(_fileInfo.FullName, lines, encoding);
		#endregion
	}
}
