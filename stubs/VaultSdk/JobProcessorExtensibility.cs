// Stand-in for the Vault SDK's Job Processor extensibility assembly (the host's, not served): the
// handler interface that the job handler loader implements and the types its members name.
namespace Autodesk.Connectivity.JobProcessor.Extensibility
{
	/// <summary>
	/// What the Job Processor calls on each job handler it loads.
	/// </summary>
	public interface IJobHandler
	{
		JobOutcome Execute(IJobProcessorServices context, IJob job);
		bool CanProcess(string jobType);
		void OnJobProcessorStartup(IJobProcessorServices context);
		void OnJobProcessorShutdown(IJobProcessorServices context);
		void OnJobProcessorWake(IJobProcessorServices context);
		void OnJobProcessorSleep(IJobProcessorServices context);
	}

	/// <summary>
	/// The Job Processor's services offered to a handler.
	/// </summary>
	public interface IJobProcessorServices
	{
	}

	/// <summary>
	/// A queued job handed to a handler.
	/// </summary>
	public interface IJob
	{
	}

	public enum JobOutcome
	{
		Success
	}
}
