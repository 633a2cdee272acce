using System;

namespace powerJobs.Common {
	/// <summary>
	/// Base for types that need IDisposable bookkeeping.
	/// </summary>
	public abstract class DisposableBase : IDisposable {
		#region Properties
		/// <summary>
		/// This property is set when the Dispose method is called and indicates if the object is already disposed.
		/// </summary>
		protected bool Disposed;
		#endregion

		#region Instance fields
		/// <summary>
		/// Read-only flag fixed at construction, governing whether disposal may happen only once.
		/// </summary>
		private readonly bool _disposeOnce;
		#endregion

		#region Constructors
		/// <summary>
		/// With disposeOnce true, Dispose releases the object only on its first call.
		/// </summary>
		protected DisposableBase(bool disposeOnce) {
			_disposeOnce = disposeOnce;
		}
		#endregion

		#region Public methods
		public void Dispose() {
			if (_disposeOnce && Disposed)
				return;
			Dispose(true);
			Disposed = true;
			GC.SuppressFinalize(this);
		}
		#endregion

		#region Protected methods
		/// <summary>
		/// Releases what the derived type holds.
		/// </summary>
		protected abstract void Dispose(bool disposing);
		#endregion
	}
}
