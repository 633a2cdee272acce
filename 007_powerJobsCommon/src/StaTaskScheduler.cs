using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using System.Threading.Tasks;

namespace powerJobs.Common {
	/// <summary>
	/// Runs tasks on dedicated STA threads, as COM and Windows Forms code require.
	/// </summary>
	[ExcludeFromCodeCoverage]
	public sealed class StaTaskScheduler : TaskScheduler, IDisposable {
		private BlockingCollection<Task> _tasks;
		private readonly List<Thread> _threads;

		private Thread CreateStaThread(int i) {
			// Each thread takes tasks until the collection is completed, then exits.
			var thread = new Thread(() => {
				foreach (var task in _tasks.GetConsumingEnumerable()) {
					TryExecuteTask(task);
				}
			});
			// Background threads do not keep the process alive on shutdown.
			thread.IsBackground = true;
			// Must be set before Start; the apartment state cannot change afterwards.
			thread.SetApartmentState(ApartmentState.STA);
			return thread;
		}

		private static void StartStaThread(Thread t) => t.Start();
	}
}
