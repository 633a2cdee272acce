using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using PostSharp.Patterns.Diagnostics;
using log4net;

namespace powerJobs.Common {
	/// <summary>
	/// Method-level PostSharp logging is turned off for this type.
	/// </summary>
	[Log(AttributeExclude = true)]
	public class JobFactory : IJobInfoFactory {
		private const string JobFileExtension = ".ps1";
		private readonly IEnvironmentVariables _environmentVariables;
		/// <summary>
		/// Never assigned, so it stays null.
		/// </summary>
		private static readonly ILog Log;

		#region Constructors
		public JobFactory(IEnvironmentVariables environmentVariables) => this._environmentVariables = environmentVariables;
		#endregion

		#region Public methods
		/// <summary>
		/// Every job file of the jobs directory, in the order the directory lists them.
		/// </summary>
		public IEnumerable<IJobInfo> GetJobs() => _environmentVariables.JobsDirectory.GetFiles("*").Where(IsJobFile).Select(CreateJobInfo);
		#endregion

		#region Private methods
		/// <summary>
		/// Matches on the full path's ending, case-insensitively, so "Job.PS1" counts as a job
		/// file.
		/// </summary>
		private static bool IsJobFile(IFileInfo f) => f.FullName.EndsWith(JobFileExtension, StringComparison.InvariantCultureIgnoreCase);
		/// <summary>
		/// Each matching file becomes one job, keyed by that script.
		/// </summary>
		private static JobInfo CreateJobInfo(IFileInfo f) => new JobInfo(f);
		#endregion
	}
}
