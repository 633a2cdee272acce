/*
 * Declares running an action on the UI thread and asking whether that is required.
 */
using System;

namespace powerJobs.Common.UI {

	public interface IDispatcher {
		void Invoke(Action uiOperation);
		bool InvokeRequired {
			get;
		}
	}

}
