/*
 * Checks the two library jobs against real local resources: a loopback HTTP server feeds
 * Download.File, and a temporary directory tree feeds Search.GetFiles. The download test waits for
 * the finished callback before it reads the saved file. It expects that callback on a 404 too,
 * with no file left behind. The search test expects every matching file from each depth, the
 * root's own file first, and nothing for a missing folder.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using League_Sandbox_Auto_Setup.Util;
using Xunit;

namespace Tests
{
    public class UtilTests
    {
        [Fact]
        public void DownloadSavesTheFileAndAlwaysFinishes()
        {
            var served = new byte[300000];
            new Random(1).NextBytes(served);
            var gzipped = new MemoryStream();
            // Passing true keeps gzipped open after the GZipStream is disposed, which is when the
            // compressed data is completed, so ToArray later returns the whole gzip body.
            using (var gzip = new GZipStream(gzipped, CompressionMode.Compress, true))
            {
                gzip.Write(served);
            }
            // Ask the system for a free port, then let the listener take it.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            // The probe is stopped so that HttpListener can bind the same port number.
            probe.Stop();
            var listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            Task.Run(() =>
            {
                while (listener.IsListening)
                {
                    var context = listener.GetContext();
                    if (context.Request.Url.AbsolutePath == "/file")
                    {
                        // Like a real server, send gzip to a client that asks for it.
                        var body = served;
                        // The null-conditional treats a request with no Accept-Encoding header as
                        // not accepting gzip, so it gets the raw bytes.
                        if (context.Request.Headers["Accept-Encoding"]?.Contains("gzip") == true)
                        {
                            body = gzipped.ToArray();
                            context.Response.AddHeader("Content-Encoding", "gzip");
                        }
                        context.Response.ContentLength64 = body.Length;
                        context.Response.OutputStream.Write(body, 0, body.Length);
                    }
                    else
                    {
                        context.Response.StatusCode = 404;
                    }
                    context.Response.Close();
                }
            });
            var location = Path.GetTempFileName();
            try
            {
                // Progress arrives on pool threads, so the order of the reports is not fixed.
                var percents = new ConcurrentQueue<int>();
                var finished = new ManualResetEventSlim();
                Download.File("http://127.0.0.1:" + port + "/file", location, percents.Enqueue, finished.Set);
                Assert.True(finished.Wait(TimeSpan.FromSeconds(30)));
                // The file must equal the raw bytes whether the server sent gzip or not.
                Assert.Equal(served, File.ReadAllBytes(location));
                Assert.Equal(100, percents.Max());

                var failed = new ManualResetEventSlim();
                Download.File("http://127.0.0.1:" + port + "/missing", location, _ => { }, failed.Set);
                Assert.True(failed.Wait(TimeSpan.FromSeconds(30)));
                // The first download overwrote the temp file, so its absence shows that a failed
                // download leaves nothing at the location.
                Assert.False(File.Exists(location));
            }
            finally
            {
                listener.Stop();
                File.Delete(location);
            }
        }

        [Fact]
        public void SearchYieldsMatchingFilesOfEveryLevel()
        {
            var root = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            var inner = Path.Combine(root, "a", "b");
            Directory.CreateDirectory(inner);
            var expected = new[] { Path.Combine(root, "1.txt"), Path.Combine(root, "a", "2.txt"), Path.Combine(inner, "3.txt") };
            // The .dat file sits beside a match but must not be returned for the *.txt pattern.
            foreach (var file in expected.Append(Path.Combine(root, "a", "4.dat")))
            {
                File.WriteAllText(file, "");
            }
            try
            {
                var found = Search.GetFiles(root, "*.txt").ToList();
                // Only the first position is fixed: the root's own file comes before those of
                // subfolders.
                Assert.Equal(expected[0], found[0]);
                // Sorting both sides compares just the contents, since the order among deeper
                // files is not asserted.
                Assert.Equal(expected.OrderBy(f => f), found.OrderBy(f => f));
                Assert.Empty(Search.GetFiles(Path.Combine(root, "none"), "*.txt"));
            }
            finally
            {
                Directory.Delete(root, true);
            }
        }
    }
}
