// Stand-in for Windows.UI.Notifications.ToastNotificationManager (the Windows shell's toast
// manager): makes the notifier of an application id.
namespace Windows.UI.Notifications
{
    public static class ToastNotificationManager
    {
        public static ToastNotifier CreateToastNotifier(string applicationId)
        {
            return new ToastNotifier(applicationId);
        }
    }
}
