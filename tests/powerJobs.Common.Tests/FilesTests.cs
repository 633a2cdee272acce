/*
 * Tests the file wrappers: writing, reading, copying, creating, deleting and listing files in a
 * per-test temporary folder, and reading access rules from a wrapped FileSecurity. Dispose deletes
 * the folder and all its contents. The unqualified FileInfo is looked up in the enclosing
 * powerJobs.Common namespaces before the System.IO using. That is why the length check names
 * System.IO.FileInfo to read the size straight from disk.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Text;
using Xunit;

namespace powerJobs.Common.Tests {
	public sealed class FilesTests : IDisposable {
		private readonly string _root = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName;

		public void Dispose() => Directory.Delete(_root, true);

		private FileInfo At(string name) => new FileInfo(Path.Combine(_root, name));

		[Fact]
		public void FilesAreWrittenReadCopiedCreatedDeletedAndListed() {
			var script = At("job.ps1");
			// Encoding.Unicode writes a two-byte byte-order mark first. ReadAllText must give back
			// each line followed by Environment.NewLine, the last line included.
			script.WriteAllLines(new[] { "Write-Host 'ä'", "exit 0" }, Encoding.Unicode);
			Assert.Equal(Encoding.Unicode.GetPreamble(), File.ReadAllBytes(script.FullName).Take(2));
			Assert.Equal("Write-Host 'ä'" + Environment.NewLine + "exit 0" + Environment.NewLine, script.ReadAllText());

			// Copying without overwrite works here because copy.ps1 does not exist yet. The next
			// copy, with overwrite, replaces its content with "other".
			var copy = script.CopyTo(Path.Combine(_root, "copy.ps1"), false);
			At("other.ps1").WriteAllLines(new[] { "other" }, Encoding.UTF8);
			At("other.ps1").CopyTo(copy.FullName, true);
			Assert.Equal("other" + Environment.NewLine, copy.ReadAllText());
			Assert.Equal(".ps1", copy.Extension);

			var empty = At("empty.txt");
			empty.Create();
			Assert.Equal(0, new System.IO.FileInfo(empty.FullName).Length);
			// The listing is sorted because the order of files is not fixed. empty.txt is left out
			// by the *.ps1 pattern.
			Assert.Equal(new[] { "copy.ps1", "job.ps1", "other.ps1" }, script.Directory.GetFiles("*.ps1").Select(f => f.Name).OrderBy(n => n));

			empty.Delete();
			// A fresh object is made for the check, so the result reflects the deletion on disk.
			Assert.False(At("empty.txt").Exists);
		}

		[Fact]
		public void ACopyOverAnExistingFileIsRefusedWithoutOverwrite() {
			At("a.txt").WriteAllLines(new[] { "a" }, Encoding.UTF8);
			At("b.txt").WriteAllLines(new[] { "b" }, Encoding.UTF8);

			// Without overwrite, an existing target raises IOException and keeps its old content.
			Assert.Throws<IOException>(() => At("a.txt").CopyTo(At("b.txt").FullName, false));
			Assert.Equal("b" + Environment.NewLine, At("b.txt").ReadAllText());
		}

		[Fact]
		public void SecurityGivesTheRulesAndBinaryFormOfTheWrappedObject() {
			// WorldSid is the well-known Everyone group.
			var everyone = new SecurityIdentifier(WellKnownSidType.WorldSid, null);
			var security = new FileSecurity();
			security.AddAccessRule(new FileSystemAccessRule(everyone, FileSystemRights.Read, AccessControlType.Allow));
			var wrapped = new CommonObjectSecurityImpl(security);

			// Explicit and inherited rules are both asked for, as SecurityIdentifier identities so
			// they compare with everyone. Single requires exactly one rule.
			var rule = (FileSystemAccessRule)wrapped.GetAccessRules(true, true, typeof(SecurityIdentifier)).Cast<AuthorizationRule>().Single();
			Assert.Equal(everyone, rule.IdentityReference);
			// The mask only checks that every Read bit is present, so any further bits in the rule
			// don't fail the test.
			Assert.Equal(FileSystemRights.Read, rule.FileSystemRights & FileSystemRights.Read);
			Assert.Equal(security.GetSecurityDescriptorBinaryForm(), wrapped.GetSecurityDescriptorBinaryForm());
		}
	}
}
