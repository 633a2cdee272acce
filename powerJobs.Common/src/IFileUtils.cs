/*
 * Declares path-based file operations: existence checks, creating, deleting and copying files, and
 * reading or writing their contents as lines or text.
 */
using System.Collections.Generic;
using System.Text;

namespace powerJobs.Common {
	public interface IFileUtils {
		void DeleteFile(string filename);
		void CreateFile(string path);
		void FileWriteAllLines(string filename, IEnumerable<string> contents);
		IEnumerable<string> FileReadAllLines(string filename);
		void FileWriteAllText(string filename, string content);
		string FileReadAllText(string filename, Encoding encoding);
		bool Exists(string filename);
		void Copy(string sourceFile, string targetFile);
	}
}
