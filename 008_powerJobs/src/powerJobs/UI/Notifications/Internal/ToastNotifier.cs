using System.Diagnostics.CodeAnalysis;
using Microsoft.Toolkit.Uwp.Notifications;

namespace powerJobs.UI.Notifications.Internal
{
    [ExcludeFromCodeCoverage]
    public partial class ToastNotifier : IToastNotifier
    {
        /// <summary>
        /// The Windows notifier that shows wrapped notifications.
        /// </summary>
        private readonly Windows.UI.Notifications.ToastNotifier _notifier;
    }
}
