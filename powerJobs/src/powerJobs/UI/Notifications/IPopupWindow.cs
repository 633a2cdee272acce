/*
 * Contract for a popup that can be shown and given an optional expiration time.
 */
using System;

namespace powerJobs.UI.Notifications
{
    public interface IPopupWindow
    {
        DateTimeOffset? ExpirationTime { get; set; }
        void Show();
    }
}
