using System;
using powerJobs.UI.Notifications.Internal;

namespace powerJobs.UI.Notifications
{
    public partial class ToastNotificationMessage : IPopupWindow
    {
        /// <summary>
        /// Kept internal so the expiry time can be read and set on the wrapped notification.
        /// </summary>
        internal readonly IToastNotification Notification;
        private readonly IToastNotifier _notifier;
        private DateTimeOffset? _expirationTime;
    }
}
