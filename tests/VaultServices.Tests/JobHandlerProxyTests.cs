/*
 * Lays out SampleJobHandler in the loader's NetCore subfolder, then drives a full handler
 * lifecycle through the loader's proxy. Sample.Output captures the console lines written during
 * the calls, which must match the call order exactly. The test also checks the returned outcome,
 * CanProcess for a handled job type and an unhandled one, and that a collectible load context
 * named after the handler holds its assembly.
 */
extern alias JobProcessor2027;
using System.Linq;
using System.Runtime.Loader;
using Autodesk.Connectivity.JobProcessor.Extensibility;
using Xunit;
using JobHandlerProxy = JobProcessor2027::VaultExtensionProxy;

namespace VaultServices.Tests
{
	/// <summary>
	/// The Job Processor loader (JobProcessor2027, net8.0): loads the handler from NetCore into its own collectible load context.
	/// </summary>
	public class JobHandlerProxyTests
	{
		/// <summary>
		/// The static constructor runs once before any test in this class, so the DLL is in place
		/// before a proxy is created.
		/// </summary>
		static JobHandlerProxyTests() => Sample.LayOut(typeof(JobHandlerProxy).Assembly, "NetCore");

		[Fact]
		public void Proxy_LoadsHandlerIntoCollectibleContextAndForwardsEveryCall()
		{
			IJobHandler handler = new JobHandlerProxy();
			var services = new Services();
			// The variable needs an initial value because it is only assigned inside the lambda.
			JobOutcome outcome = default;

			var calls = Sample.Output(() =>
			{
				handler.OnJobProcessorStartup(services);
				handler.OnJobProcessorWake(services);
				outcome = handler.Execute(services, new Job());
				handler.OnJobProcessorSleep(services);
				handler.OnJobProcessorShutdown(services);
			});

			Assert.Equal(new[] { "OnJobProcessorStartup", "OnJobProcessorWake", "Execute", "OnJobProcessorSleep", "OnJobProcessorShutdown" }.Select(c => "SampleJobHandler." + c), calls);
			Assert.Equal(JobOutcome.Success, outcome);
			Assert.True(handler.CanProcess("Sample.CreatePdf"));
			Assert.False(handler.CanProcess("Other.Job"));
			// The load context name is the handler's assembly name followed by "-ExtensionLoader".
			Assert.Contains(AssemblyLoadContext.All, c => c.IsCollectible && c.Name == "SampleJobHandler-ExtensionLoader"
				&& c.Assemblies.Any(a => a.GetName().Name == "SampleJobHandler"));
		}

		private class Services : IJobProcessorServices
		{
		}

		private class Job : IJob
		{
		}
	}
}
