/*
 * Provides web downloads with time limits. TimedWebClient puts its millisecond Timeout on every
 * request it makes and, for asynchronous calls, closes the response once that time has passed.
 * Each EngineWebClient helper first calls SetupSecurityProtocol and then uses a new
 * TimedWebClient. The helpers fetch a string or its lines asynchronously, a JSON object
 * synchronously with the body of an HTTP error also parsed, or a file in the background with
 * progress and completion callbacks. The static _downloadingFile flag allows one file download at
 * a time; it is set when DownloadFileAsync starts and cleared in its completion handler or on a
 * failed start.
 */
using System;
using System.Net;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

namespace Engine
{
    public class TimedWebClient : WebClient
    {
        public int Timeout
        { get; set; }

        public TimedWebClient(double timoutInSeconds = 30.0)
        {
            // Seconds become whole milliseconds: 30.0 gives 30000 and 2.5 gives 2500. The property
            // is read again for each request, so a later change holds for the next one.
            Timeout = (int)(timoutInSeconds * 1000);
        }

        protected override WebRequest GetWebRequest(Uri address)
        {
            var result = base.GetWebRequest(address);
            // The request's own Timeout limits synchronous calls such as the DownloadString in
            // DownloadJsonObject.
            result.Timeout = Timeout;
            return result;
        }

        /// <summary>
        /// Only asynchronous calls get their response here. Timeout does not hold for the reads
        /// that follow, so the response is closed once the time is up, ending a read that waits.
        /// </summary>
        protected override WebResponse GetWebResponse(WebRequest request, IAsyncResult result)
        {
            var response = base.GetWebResponse(request, result);
            // The delay starts when the response arrives, so the close comes Timeout ms after
            // that.
            Task.Delay(Timeout).ContinueWith(delegate { response.Close(); });
            return response;
        }
    }

    public static class EngineWebClient
    {
        #region Internet connectivity functions

        /// <summary>
        /// The |= adds TLS 1.2 to the protocols already allowed without removing any. Both settings
        /// are process-wide, and a failure is only logged.
        /// </summary>
        public static void SetupSecurityProtocol()
        {
            try
            {
                ServicePointManager.Expect100Continue = true;
                ServicePointManager.SecurityProtocol |= SecurityProtocolType.Tls12;
            }
            catch (Exception ex)
            {
                Log.Exception(ex);
            }
        }

        /// <summary>
        /// Every failure gives null after being logged, whether a web error or any other exception
        /// such as a bad URL. The client is disposed after the awaited download ends.
        /// </summary>
        public static async Task<string> DownloadStringAsync(string url, double timeoutInSeconds = 30.0)
        {
            SetupSecurityProtocol();

            try
            {
                using (var client = new TimedWebClient(timeoutInSeconds))
                {
                    string ds = await client.DownloadStringTaskAsync(
                        new Uri(url));
                    return ds;
                }
            }
            catch (WebException ex)
            {
                Log.Exception(ex);
                return null;
            }
            catch (Exception ex)
            {
                Log.Exception(ex);
                return null;
            }
        }

        public static async Task<string[]> DownloadLinesAsync(string url, double timeoutInSeconds = 30.0)
        {
            string text = await DownloadStringAsync(url, timeoutInSeconds);
            if (text.IsEmpty())
            {
                return null;
            }
            try
            {
                // Same split as DataDownloader.GetDataAsLines: "\r\n" counts as one break and
                // empty lines are kept.
                return text.Split(new string[] { "\r\n", "\r", "\n" }, StringSplitOptions.None);
            }
            catch (Exception ex)
            {
                Log.Exception(ex);
                return null;
            }
        }

        /// <summary>
        /// Blocks the calling thread until the download ends or times out. responseOk stays true
        /// only when both the download and the JSON parse succeed.
        /// </summary>
        public static JObject DownloadJsonObject(string url, out bool responseOk, bool showErrors = true, double timeoutInSeconds = 30.0)
        {
            responseOk = true;

            SetupSecurityProtocol();

            try
            {
                using (var client = new TimedWebClient(timeoutInSeconds))
                {
                    string ds = client.DownloadString(url);
                    return JObject.Parse(ds);
                }
            }
            catch (WebException ex)
            {
                responseOk = false;
                if (showErrors)
                {
                    Log.Exception(ex);
                }
                // For an HTTP error status the response body is parsed too, so the caller can
                // receive a JSON error object while responseOk is false; a body that is not JSON
                // gives null.
                if (ex.Status == WebExceptionStatus.ProtocolError)
                {
                    var httpResponse = (HttpWebResponse)ex.Response;
                    if (showErrors)
                    {
                        Log.Error($"--> Code: {httpResponse.StatusCode.ToString()}");
                    }
                    if (showErrors)
                    {
                        Log.Error($"--> Description: {httpResponse.StatusDescription}");
                    }
                    try
                    {
                        using (var streamReader = new System.IO.StreamReader(ex.Response.GetResponseStream()))
                        {
                            string ret = streamReader.ReadToEnd();
                            return JObject.Parse(ret);
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
                return null;
            }
            catch (Exception ex)
            {
                responseOk = false;
                if (showErrors)
                {
                    Log.Exception(ex);
                }
                return null;
            }
        }

        /// <summary>
        /// Guards DownloadFileAsync so that only one file download runs at a time across all
        /// callers.
        /// </summary>
        private static bool _downloadingFile = false;

        public delegate void DownloadProgressCB(int processPercentage, long bytesReceived, long? totalBytesToReceive);
        public delegate void DownloadCompletedCB(bool completedOk, string errorMessage);

        /// <summary>
        /// Returns true once the download has started; success or failure is reported later through
        /// completedCB. The default timeout of 1800 s is 1800000 ms.
        /// </summary>
        public static bool DownloadFileAsync(string url, string toFileName, DownloadProgressCB progressCB, DownloadCompletedCB completedCB,
            long minSizeInBytes = 0, double timeoutInSeconds = 1800.0)
        {
            if (_downloadingFile)
            {
                Log.Error("Already a download in progress.");
                return false;
            }

            SetupSecurityProtocol();

            try
            {
                _downloadingFile = true;

                using (var client = new TimedWebClient(timeoutInSeconds))
                {
                    client.DownloadProgressChanged += delegate (object s, DownloadProgressChangedEventArgs e)
                    {
                        // A total of zero or less, which WebClient gives when the length is
                        // unknown, is passed on as null.
                        long? size = null;
                        if (e.TotalBytesToReceive > 0)
                        {
                            size = e.TotalBytesToReceive;
                        }
                        progressCB?.Invoke(e.ProgressPercentage, e.BytesReceived, size);
                    };
                    client.DownloadFileCompleted += delegate (object s, System.ComponentModel.AsyncCompletedEventArgs e)
                    {
                        // Cleared first, so completedCB may start another download.
                        _downloadingFile = false;
                        bool ok = true;
                        string message = null;
                        // Checks run in order, and the first one that fails sets the message; with
                        // minSizeInBytes 1024, a 500-byte file fails the last check.
                        if (e.Cancelled)
                        {
                            message = "The download was cancelled.";
                            ok = false;
                        }
                        // A failed download can leave its file behind, so its error is checked too.
                        if (ok && e.Error != null)
                        {
                            message = e.Error.Message;
                            ok = false;
                        }
                        if (ok && !System.IO.File.Exists(toFileName))
                        {
                            message = "The file downloaded could not be saved.";
                            ok = false;
                        }
                        if (ok && minSizeInBytes > 0)
                        {
                            var size = GetFileSize(toFileName);
                            // An unreadable size, or any size below the minimum (zero included),
                            // fails.
                            if (size == null || size < minSizeInBytes)
                            {
                                message = "There was a problem downloading the file.";
                                ok = false;
                            }
                        }

                        completedCB?.Invoke(ok, message);
                    };
                    client.DownloadFileAsync(new Uri(url), toFileName); // Asynchronous.
                    return true;
                }
            }
            catch (WebException ex)
            {
                Log.Exception(ex);
                // Cleared here so that a failed start does not block later downloads.
                _downloadingFile = false;
                return false;
            }
            catch (Exception ex)
            {
                Log.Exception(ex);
                _downloadingFile = false;
                return false;
            }
        }

        /// <summary>
        /// Any error, such as a missing file, is logged and gives null instead of a size.
        /// </summary>
        public static long? GetFileSize(string fileName)
        {
            try
            {
                System.IO.FileInfo f = new System.IO.FileInfo(fileName);
                long s = f.Length;
                return s;
            }
            catch (Exception ex)
            {
                Log.Exception(ex);
                return null;
            }
        }

        #endregion
    }
}
