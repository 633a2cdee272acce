/*
 * Tests the toast built from a list of jobs. A test subclass supplies an 8×8 image and the two
 * messages. The image opener is replaced by a lambda that records the requested file name and
 * hands back one shared MemoryStream, so the rendered picture can be checked in memory. The tests
 * check the toast XML, when it is built and cached, and what Show writes to the console.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using powerJobs.UI.Notifications;
using powerJobs.UI.Notifications.Internal;
using Xunit;

namespace powerJobs.Tests
{
    public class ToastNotificationTests
    {
        private class Job : IVaultJobVm
        {
            public string Description { get; set; }
        }

        /// <summary>
        /// The general message is stored in a subclass field that is assigned only in the
        /// constructor body, after the base constructor has run.
        /// </summary>
        private class JobsToast : JobsToastNotificationUiBase
        {
            private readonly string _general;

            public JobsToast(string general, params IVaultJobVm[] jobs) : base(jobs)
            {
                _general = general;
            }

            protected override Image Image { get; } = new Bitmap(8, 8);
            protected override string GeneralMessage => _general;
            protected override string DetailedMessage => "Details:";
        }

        private readonly List<string> _fileNames = new List<string>();
        private readonly MemoryStream _png = new MemoryStream();

        private JobsToast NewToast(string general)
        {
            var toast = new JobsToast(general, new Job { Description = "job A" }, new Job { Description = "job B" });
            // Every image opening is recorded, so the tests can count openings and compare the
            // file name with the XML.
            toast.OpenImageStream = fileName =>
            {
                _fileNames.Add(fileName);
                return _png;
            };
            return toast;
        }

        [Fact]
        public void JobsToastHoldsPngPictureAndMessages()
        {
            // The text and image elements sit under toast/visual/binding.
            var binding = XDocument.Parse(NewToast("2 jobs failed").InnerXml).Root.Element("visual").Element("binding");

            // Assert.Single also proves the image was opened exactly once. The src attribute holds
            // that file name as an absolute file URI.
            Assert.Equal(new Uri(Assert.Single(_fileNames)).AbsoluteUri, binding.Element("image").Attribute("src").Value);
            // The first four bytes must be the PNG signature, so the image was saved as PNG.
            Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, _png.ToArray().Take(4));
            // The first text element is the general message. The second is the detailed heading
            // followed by each job's description, joined by new lines, for example "Details:",
            // "job A", "job B".
            Assert.Equal(new[] { "2 jobs failed", string.Join(Environment.NewLine, "Details:", "job A", "job B") },
                binding.Elements("text").Select(text => text.Value));
        }

        [Fact]
        public void XmlIsBuiltOnFirstReadAfterSubclassConstructor()
        {
            var toast = NewToast("set by the subclass");
            // Nothing was opened yet, so the XML is not built in the base constructor, where the
            // subclass field would still be null.
            Assert.Empty(_fileNames);

            var xml = toast.InnerXml;

            Assert.Contains("set by the subclass", xml);
            // The second read returns the same string instance and opens no second image, so the
            // XML is built once and cached.
            Assert.Same(xml, toast.InnerXml);
            Assert.Single(_fileNames);
        }

        [Fact]
        public void ShowHandsNotificationWithExpiryToNotifierOfApplication()
        {
            var toast = NewToast("2 jobs failed");
            // The "o" format in the expected text fixes the exact form the expiry is printed in.
            var expiry = new DateTimeOffset(2030, 1, 2, 3, 4, 5, TimeSpan.Zero);
            var output = new StringWriter();
            var stdout = Console.Out;
            Console.SetOut(output);
            try
            {
                var popup = new ToastNotificationMessageFactory(new ToastNotificationManager()).Create(toast);
                popup.ExpirationTime = expiry;
                popup.Show();
            }
            finally
            {
                // Restoring the console in finally keeps later tests from writing into this
                // StringWriter if Show throws.
                Console.SetOut(stdout);
            }

            // Show is expected to write a line naming the application and the expiry, then the
            // toast XML, each followed by a new line.
            Assert.Equal($"Toast for powerJobs, expires {expiry:o}{Environment.NewLine}{toast.InnerXml}{Environment.NewLine}",
                output.ToString());
        }
    }
}
