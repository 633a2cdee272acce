using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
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

		#region Constructors
		/// <summary>
		/// Starts the given number of STA threads that run the queued tasks.
		/// </summary>
		public StaTaskScheduler(int numberOfThreads) {
			_tasks = new BlockingCollection<Task>();
			_threads = Enumerable.Range(0, numberOfThreads).Select(CreateStaThread).ToList();
			_threads.ForEach(StartStaThread);
		}
		#endregion

		#region Properties
		public override int MaximumConcurrencyLevel => _threads.Count;
		#endregion

		#region Public methods
		/// <summary>
		/// Lets the threads finish the queued tasks, waits for them and releases the queue.
		/// </summary>
		public void Dispose() {
			if (_tasks == null)
				return;
			_tasks.CompleteAdding();
			foreach (var thread in _threads) {
				thread.Join();
			}
			_tasks.Dispose();
			_tasks = null;
		}
		#endregion

		#region Protected methods
		protected override void QueueTask(Task task) => _tasks.Add(task);
		protected override IEnumerable<Task> GetScheduledTasks() => _tasks.ToArray();
		/// <summary>
		/// Inlines only on an STA thread, so a task never runs in another apartment.
		/// </summary>
		protected override bool TryExecuteTaskInline(Task task, bool taskWasPreviouslyQueued) => Thread.CurrentThread.GetApartmentState() == ApartmentState.STA && TryExecuteTask(task);
		#endregion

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
