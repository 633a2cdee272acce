/*
 * Abstracts a file: whether it exists, its path parts and parent directory, its access control,
 * and copying, creating, deleting, reading and writing it.
 */
using System.Collections.Generic;
using System.Text;

namespace powerJobs.Common {
	public interface IFileInfo {
		bool Exists
		{
			get;
		}
		string FullName
		{
			get;
		}
		string Name {
			get;
		}
		string Extension {
			get;
		}
		ICommonObjectSecurity GetAccessControl();
		IDirectoryInfo Directory {
			get;
		}
		IFileInfo CopyTo(string destination, bool overwrite);
		string ReadAllText();
		void Create();
		void Delete();
		void WriteAllLines(IEnumerable<string> lines, Encoding encoding);
	}
}
