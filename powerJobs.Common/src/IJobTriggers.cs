/*
 * Describes a job trigger: cron time, vault, priority, description and a CanTrigger predicate.
 */
using System;

namespace powerJobs.Common {
	public interface IJobTriggers {
		string CronTime
		{
			get;
		}
		string Vault
		{
			get;
		}
		int Priority
		{
			get;
		}
		string Description
		{
			get;
		}
		Func<bool> CanTrigger
		{
			get;
		}
	}
}
