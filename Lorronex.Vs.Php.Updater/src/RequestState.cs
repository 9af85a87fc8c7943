using System;
using System.IO;
using System.Net;

namespace Lorronex.Vs.Php.Updater {
    /// <summary>
    /// State of one download, handed from DownloadDialog to its asynchronous callbacks.
    /// </summary>
    class RequestState {
        public HttpWebRequest Request;
        public DownloadDialog Form;
        // The form's thread: the callbacks run on pool threads and post every change of the form to it.
        public System.Threading.SynchronizationContext Context;
        public Stream Writer;
        public Stream ResponseStream;
        public byte[] BufferRead = new byte[8000];
        public bool Cancel;
    }
}
