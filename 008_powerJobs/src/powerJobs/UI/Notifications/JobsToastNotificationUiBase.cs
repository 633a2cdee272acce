using System.Collections.Generic;

namespace powerJobs.UI.Notifications
{
    public interface IVaultJobVm
    {
        string Description { get; }
    }

    /// <summary>
    /// A base for toasts about jobs, adding a general and a detailed message to the picture and
    /// text lines.
    /// </summary>
    public abstract class JobsToastNotificationUiBase : ToastNotificationUi
    {
        private readonly IEnumerable<IVaultJobVm> _jobs;

        protected abstract string DetailedMessage { get; }
        protected abstract string GeneralMessage { get; }
    }
}
