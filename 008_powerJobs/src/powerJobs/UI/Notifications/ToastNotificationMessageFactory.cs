using powerJobs.UI.Notifications.Internal;

namespace powerJobs.UI.Notifications
{
    public partial class ToastNotificationMessageFactory : IToastNotificationMessageFactory
    {
        /// <summary>
        /// Supplies the notifier that each created message uses to show itself.
        /// </summary>
        private readonly IToastNotificationManager _manager;
    }
}
