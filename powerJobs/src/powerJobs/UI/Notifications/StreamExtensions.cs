/*
 * Static class in the notifications namespace that declares no members.
 */
namespace powerJobs.UI.Notifications
{
    public static class StreamExtensions
    {
    }
}
