using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Xml;

namespace powerJobs.UI.Notifications
{
    public abstract class ToastNotificationUi : XmlDocument
    {
        private string _innerXml;

        /// <summary>
        /// Opening an image stream creates or overwrites the named file, and the delegate can be
        /// swapped to redirect where image bytes are written.
        /// </summary>
        internal Func<string, Stream> OpenImageStream = fileName => new FileStream(fileName, FileMode.Create);

        protected abstract Image Image { get; }
        protected abstract IEnumerable<string> Text { get; }

        /// <summary>
        /// The toast layout, built on the first read and kept: a subclass's fields are set only
        /// after the base constructor has run. The image is saved as a PNG file that the toast's
        /// image points at, and each text line becomes a text element.
        /// </summary>
        public override string InnerXml
        {
            get
            {
                if (_innerXml == null)
                {
                    var fileName = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".png");
                    using (var stream = OpenImageStream(fileName))
                    {
                        Image.Save(stream, ImageFormat.Png);
                    }

                    var binding = CreateElement("binding");
                    binding.SetAttribute("template", "ToastGeneric");
                    var image = CreateElement("image");
                    image.SetAttribute("src", new Uri(fileName).AbsoluteUri);
                    binding.AppendChild(image);
                    foreach (var line in Text)
                    {
                        var text = CreateElement("text");
                        text.InnerText = line;
                        binding.AppendChild(text);
                    }

                    var visual = CreateElement("visual");
                    visual.AppendChild(binding);
                    var toast = CreateElement("toast");
                    toast.AppendChild(visual);
                    AppendChild(toast);

                    _innerXml = base.InnerXml;
                }

                return _innerXml;
            }
        }
    }
}
