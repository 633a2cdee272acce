/*
 * Turns an XML layout document into a popup that can be shown.
 */
using System.Xml;

namespace powerJobs.UI.Notifications
{
    public interface IToastNotificationMessageFactory
    {
        IPopupWindow Create(XmlDocument ui);
    }
}
