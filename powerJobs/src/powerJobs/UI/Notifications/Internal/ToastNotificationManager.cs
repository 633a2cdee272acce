/*
 * Asks the Windows toast manager for the notifier of an application id and wraps it in the
 * project's ToastNotifier.
 */
using System.Diagnostics.CodeAnalysis;

namespace powerJobs.UI.Notifications.Internal
{
    [ExcludeFromCodeCoverage]
    public class ToastNotificationManager : IToastNotificationManager
    {
        public IToastNotifier CreateToastNotifier(string applicationId)
        {
            return new ToastNotifier(Windows.UI.Notifications.ToastNotificationManager.CreateToastNotifier(applicationId));
        }
    }
}
