/*
 * Toast notification abstraction that exposes only its optional expiration time.
 */
using System;

namespace powerJobs.UI.Notifications.Internal
{
    public interface IToastNotification
    {
        DateTimeOffset? ExpirationTime { get; set; }
    }
}
