/*
 * Builds popups from layout documents. Create wraps each document in a Windows-backed
 * ToastNotification and asks the manager for a notifier under a fixed application id.
 */
using System.Xml;
using powerJobs.UI.Notifications.Internal;

namespace powerJobs.UI.Notifications
{
    public partial class ToastNotificationMessageFactory : IToastNotificationMessageFactory
    {
        private readonly IToastNotificationManager _manager;

        /// <summary>
        /// The application id whose notifier shows the toasts.
        /// </summary>
        private const string ApplicationId = "powerJobs";

        public ToastNotificationMessageFactory(IToastNotificationManager manager)
        {
            _manager = manager;
        }

        public IPopupWindow Create(XmlDocument ui)
        {
            // A new notifier is requested on every call. The ToastNotification constructor reads
            // ui.InnerXml, which for a ToastNotificationUi also saves its image file.
            return new ToastNotificationMessage(new ToastNotification(ui), _manager.CreateToastNotifier(ApplicationId));
        }
    }
}
