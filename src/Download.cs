using System;
using System.ComponentModel;
using System.Net;

namespace League_Sandbox_Auto_Setup.Util
{
    public class Download
    {
        /// <summary>
        /// Starts the download and returns at once; progress and completion arrive later through
        /// the callbacks, which are required because they are invoked without a null check.
        /// A download that fails leaves no file at the location.
        /// </summary>
        public static void File(string link, string location, Action<int> downloadProgress, Action finishedDownload)
        {
            using (WebClient wc = new WebClient() { Proxy = null })
            {
                // WebClient does not unpack a compressed body, so ask for the plain bytes.
                wc.Headers[HttpRequestHeader.AcceptEncoding] = "identity";
                wc.DownloadProgressChanged += (object _, DownloadProgressChangedEventArgs progress) =>
                {
                    downloadProgress.Invoke(progress.ProgressPercentage);
                };
                // Completion fires on success, failure or cancellation alike.
                wc.DownloadFileCompleted += (object _, AsyncCompletedEventArgs e) =>
                {
                    wc.Dispose();
                    if (e.Error != null)
                    {
                        System.IO.File.Delete(location);
                    }
                    finishedDownload.Invoke();
                };
                // The using block disposes the client as soon as the call is queued, and the
                // completion handler disposes it again.
                wc.DownloadFileAsync(new Uri(link), location);
            }
        }
    }
}
