/*
 * Draws a 48-pixel picture, wraps two job descriptions as IVaultJobVm items and hands both to a
 * toast subclass that supplies the image and its two texts. The factory turns that subclass into a
 * popup through the toast notification manager. The popup gets an expiry five minutes ahead before
 * Show, and logging is initialized before any of this.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using powerJobs.UI.Notifications;
using powerJobs.UI.Notifications.Internal;

namespace powerJobsToast
{
    /// <summary>
    /// Builds a toast about two jobs with a drawn picture and shows it with an expiry.
    /// </summary>
    internal static class Program
    {
        private static void Main()
        {
            weltaZo.Logging.PostSharpLogEnvironment.Initialize();

            var picture = new Bitmap(48, 48);
            // The using block disposes only the Graphics; the bitmap stays alive because
            // FailedJobsToast keeps it as its image.
            using (var graphics = Graphics.FromImage(picture))
            {
                graphics.Clear(Color.White);
                // A 40-pixel circle drawn at offset 4 leaves a 4-pixel white margin on each side:
                // 4 + 40 + 4 = 48.
                graphics.FillEllipse(Brushes.SteelBlue, 4, 4, 40, 40);
            }

            var jobs = new[] { new VaultJob("Create PDF of Drawing.idw"), new VaultJob("Sync properties of Part.ipt") };
            var factory = new ToastNotificationMessageFactory(new ToastNotificationManager());
            var popup = factory.Create(new FailedJobsToast(picture, jobs));
            // The expiry has to be set on the created popup before Show, because Show presents the
            // popup with whatever expiry it has at that moment.
            popup.ExpirationTime = DateTimeOffset.Now.AddMinutes(5);
            popup.Show();
        }
    }

    internal class VaultJob : IVaultJobVm
    {
        public VaultJob(string description)
        {
            Description = description;
        }

        public string Description { get; }
    }

    internal class FailedJobsToast : JobsToastNotificationUiBase
    {
        private readonly Image _image;

        public FailedJobsToast(Image image, IEnumerable<IVaultJobVm> jobs) : base(jobs)
        {
            _image = image;
        }

        protected override Image Image => _image;
        /// <summary>
        /// This is fixed text that matches the two jobs built in Main; it is not counted from the
        /// list.
        /// </summary>
        protected override string GeneralMessage => "2 jobs failed";
        protected override string DetailedMessage => "These jobs need your attention:";
    }
}
