/*
 * Abstracts a directory as its full path plus a pattern-filtered listing of its files.
 */
using System.Collections.Generic;

namespace powerJobs.Common {
	#region Helperclasses to support IO classes and make them testable
	public interface IDirectoryInfo {
		IEnumerable<IFileInfo> GetFiles(string searchPattern);
		string FullName {
			get;
		}
	}
	#endregion Helperclasses to support IO classes and make them testable
}
