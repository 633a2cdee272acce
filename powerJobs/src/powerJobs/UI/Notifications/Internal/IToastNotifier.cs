/*
 * Shows a given toast notification to the user.
 */
namespace powerJobs.UI.Notifications.Internal
{
    public interface IToastNotifier
    {
        void Show(IToastNotification notification);
    }
}
