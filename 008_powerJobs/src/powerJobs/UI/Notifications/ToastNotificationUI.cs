using System;
using System.Collections.Generic;
using System.Drawing;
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
    }
}
