// Sample job handler for the host example and the tests: takes one job type and writes each call
// it gets to the console.
using System;
using Autodesk.Connectivity.JobProcessor.Extensibility;

public class SampleJobHandler : IJobHandler
{
	public bool CanProcess(string jobType) => jobType == "Sample.CreatePdf";

	public JobOutcome Execute(IJobProcessorServices context, IJob job)
	{
		Console.WriteLine("SampleJobHandler.Execute");
		return JobOutcome.Success;
	}

	public void OnJobProcessorStartup(IJobProcessorServices context) => Console.WriteLine("SampleJobHandler.OnJobProcessorStartup");
	public void OnJobProcessorShutdown(IJobProcessorServices context) => Console.WriteLine("SampleJobHandler.OnJobProcessorShutdown");
	public void OnJobProcessorWake(IJobProcessorServices context) => Console.WriteLine("SampleJobHandler.OnJobProcessorWake");
	public void OnJobProcessorSleep(IJobProcessorServices context) => Console.WriteLine("SampleJobHandler.OnJobProcessorSleep");
}
