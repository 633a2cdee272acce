/*
 * Declares a modal window with a typed data context and a dispatcher.
 */
namespace powerJobs.Common.UI {
	public interface IWindow<T> {
		void ShowDialog();
		void Close();
		bool IsClosed {
			get;
		}
		T DataContext {
			get;
		}
		IDispatcher Dispatcher
		{
			get;
		}
	}
}
