// Stand-in for Windows.UI.Notifications.ToastNotification (the Windows shell's toast): its content
// and its expiry time.
using System;
using Windows.Data.Xml.Dom;

namespace Windows.UI.Notifications
{
    public sealed class ToastNotification
    {
        public ToastNotification(XmlDocument content)
        {
            Content = content;
        }

        public XmlDocument Content { get; }

        public DateTimeOffset? ExpirationTime { get; set; }
    }
}
