/*
 * Wraps a Windows toast notification built from a System.Xml document, so callers never handle
 * Windows XML types. The expiration time is read from and written to the wrapped toast directly.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Xml;

namespace powerJobs.UI.Notifications.Internal
{
    [ExcludeFromCodeCoverage]
    public partial class ToastNotification : IToastNotification
    {
        private readonly Windows.UI.Notifications.ToastNotification _base;

        public ToastNotification(XmlDocument content)
        {
            // Reading InnerXml on a ToastNotificationUi is what builds its layout and writes its
            // image file, so the layout exists once this step has run.
            var document = new Windows.Data.Xml.Dom.XmlDocument();
            document.LoadXml(content.InnerXml);
            _base = new Windows.UI.Notifications.ToastNotification(document);
        }

        /// <summary>
        /// The wrapped Windows notification, for the notifier that shows it.
        /// </summary>
        internal Windows.UI.Notifications.ToastNotification Base
        {
            get { return _base; }
        }

        public DateTimeOffset? ExpirationTime
        {
            get { return _base.ExpirationTime; }
            set { _base.ExpirationTime = value; }
        }
    }
}
