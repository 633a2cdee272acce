/*
 * Creates a toast notifier for a given application id.
 */
namespace powerJobs.UI.Notifications.Internal
{
    public interface IToastNotificationManager
    {
        IToastNotifier CreateToastNotifier(string applicationId);
    }
}
