/*
 * Adapts a Windows toast notifier to IToastNotifier.
 */
using System.Diagnostics.CodeAnalysis;

namespace powerJobs.UI.Notifications.Internal
{
    [ExcludeFromCodeCoverage]
    public partial class ToastNotifier : IToastNotifier
    {
        private readonly Windows.UI.Notifications.ToastNotifier _notifier;

        public ToastNotifier(Windows.UI.Notifications.ToastNotifier notifier)
        {
            _notifier = notifier;
        }

        public void Show(IToastNotification notification)
        {
            // The notification must be the Internal ToastNotification, because the platform
            // notifier shows its wrapped toast; any other implementation fails the cast.
            _notifier.Show(((ToastNotification)notification).Base);
        }
    }
}
