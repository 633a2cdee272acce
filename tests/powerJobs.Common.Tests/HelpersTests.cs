/*
 * Tests small shared helpers. These are the STA task scheduler's thread limit and shutdown, the
 * product information string, DisposableBase's dispose-once switch and the Add extension for flag
 * enums.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using weltaZo.Utils;
using Xunit;

namespace powerJobs.Common.Tests {
	public class HelpersTests {
		[Fact]
		public void StaTasksRunAsManyAtOnceAsTheThreadCountAndEndOnDispose() {
			var threads = new ConcurrentBag<Thread>();
			int running = 0, most = 0;
			Task[] tasks;
			// Six 100 ms tasks run on two threads. A peak of exactly 2 shows both the limit and
			// that both threads were used. After the using block disposes the scheduler, no thread
			// may still be alive.
			using (var scheduler = new StaTaskScheduler(2)) {
				tasks = Enumerable.Range(0, 6).Select(_ => Task.Factory.StartNew(() => {
					threads.Add(Thread.CurrentThread);
					// A failed assertion here faults the task, and Task.WaitAll then rethrows it.
					Assert.Equal(ApartmentState.STA, Thread.CurrentThread.GetApartmentState());
					var now = Interlocked.Increment(ref running);
					InterlockedMax(ref most, now);
					Thread.Sleep(100);
					Interlocked.Decrement(ref running);
				}, CancellationToken.None, TaskCreationOptions.None, scheduler)).ToArray();
				Task.WaitAll(tasks);
			}

			Assert.Equal(2, most);
			Assert.Equal(2, threads.Distinct().Count());
			Assert.All(threads, t => Assert.False(t.IsAlive));
		}

		/// <summary>
		/// This is a lock-free maximum. CompareExchange writes only if target still equals seen,
		/// and the loop rereads until target is at least value. Example: target 1 and value 2 give
		/// seen 1, the swap writes 2, and seen 2 ends the loop.
		/// </summary>
		private static void InterlockedMax(ref int target, int value) {
			for (var seen = target; value > seen; seen = target)
				Interlocked.CompareExchange(ref target, value, seen);
		}

		[Fact]
		public void ProductInformationIsNameAndVersionOfTheLastActivation() {
			// The expected string is ProductName, " - ", then ProductVersion of LastActivation.
			Assert.Equal("powerJobs - 23.0", new License().GetProductInformation());
		}

		private sealed class License : ILicense, IActivation {
			public IActivation LastActivation => this;
			public string ProductName => "powerJobs";
			public string ProductVersion => "23.0";
		}

		[Theory]
		[InlineData(true, 1)]
		[InlineData(false, 2)]
		public void DisposeReleasesOnceWhenMadeSo(bool disposeOnce, int releases) {
			var disposable = new Counted(disposeOnce);
			disposable.Dispose();
			disposable.Dispose();

			Assert.Equal(releases, disposable.Releases);
		}

		private sealed class Counted : DisposableBase {
			public int Releases;
			public Counted(bool disposeOnce) : base(disposeOnce) {
			}
			protected override void Dispose(bool disposing) => Releases++;
		}

		[Fact]
		public void AddCombinesFlags() {
			// Add behaves as a bitwise OR of the flags.
			Assert.Equal(FileAttributes.ReadOnly | FileAttributes.Hidden, FileAttributes.ReadOnly.Add(FileAttributes.Hidden));
		}
	}
}
