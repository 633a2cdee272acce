using System.Diagnostics.CodeAnalysis;

namespace powerJobs.UI.Notifications.Internal
{
    [ExcludeFromCodeCoverage]
    public partial class ToastNotification : IToastNotification
    {
        /// <summary>
        /// The Windows notification that this wrapper hands calls through to.
        /// </summary>
        private readonly Windows.UI.Notifications.ToastNotification _base;
    }
}
