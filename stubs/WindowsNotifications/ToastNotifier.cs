// Stand-in for Windows.UI.Notifications.ToastNotifier (the Windows shell's notifier of one
// application): "shows" a toast by printing the application id, the expiry and the XML to standard
// output.
using System;

namespace Windows.UI.Notifications
{
    public sealed class ToastNotifier
    {
        private readonly string _applicationId;

        internal ToastNotifier(string applicationId)
        {
            _applicationId = applicationId;
        }

        public void Show(ToastNotification notification)
        {
            Console.WriteLine("Toast for {0}, expires {1}",
                _applicationId,
                notification.ExpirationTime?.ToString("o") ?? "never");
            Console.WriteLine(notification.Content.GetXml());
        }
    }
}
