/*
 * Pairs a toast notification with the notifier that shows it, and exposes the pair to callers as
 * an IPopupWindow.
 */
using System;
using powerJobs.UI.Notifications.Internal;

namespace powerJobs.UI.Notifications
{
    public partial class ToastNotificationMessage : IPopupWindow
    {
        internal readonly IToastNotification Notification;
        private readonly IToastNotifier _notifier;
        /// <summary>
        /// Held here so the getter returns the value set on this object without reading back from
        /// the notification.
        /// </summary>
        private DateTimeOffset? _expirationTime;

        public ToastNotificationMessage(IToastNotification notification, IToastNotifier notifier)
        {
            Notification = notification;
            _notifier = notifier;
        }

        public DateTimeOffset? ExpirationTime
        {
            get { return _expirationTime; }
            set
            {
                _expirationTime = value;
                // Also passed to the notification, because that is the object the notifier shows.
                Notification.ExpirationTime = value;
            }
        }

        public void Show()
        {
            // Shows the notification given at construction; the ToastNotifier adapter needs it to
            // be an Internal ToastNotification.
            _notifier.Show(Notification);
        }
    }
}
