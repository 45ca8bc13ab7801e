/*
 * Turns WebClient's asynchronous byte download into a state that callers poll. StartReading clears
 * the result flags, arms a one-shot Timer and starts the request. Whichever path finishes first
 * sets Done: the timer in CancelTimerElapsedCB, or the completion path through
 * DownloadDataCompletedCB into FinishedDownloading. The other path then sees Done and stops early.
 * GetStatus and HasCompleted read the public flags, and GetData, GetDataAsText or GetDataAsLines
 * then hand back the bytes kept on success. Exit only raises Exiting, which makes a later
 * completion ignored and GetStatus report Exiting.
 */
using System;
using System.Net;
using System.Threading;
using System.Text;

namespace Engine
{
    // Asynchronously downloads data from a given URL, passing back once completed.
    public class DataDownloader : WebClient
    {
        /// <summary>
        /// Every end state other than success has a negative value; GetStatus derives its answer
        /// from the flags and never returns Unset.
        /// </summary>
        public enum Status
        {
            Unset = -1,
            Cancelled = -2,
            Error = -3,
            Exiting = -4,
            Idle = 0,
            Downloading = 1,
            CompletedOk = 2
        }

        public string Name;
        /// <summary>
        /// Downloading and Done are both false before the first StartReading, which GetStatus and
        /// HasCompleted read as idle; Done stays set until the next StartReading clears it.
        /// </summary>
        public bool Downloading;
        public bool Done;
        public bool Cancelled;
        public bool Error;
        public string ErrorText;
        public bool Exiting;

        private Timer _cancelTimer;
        /// <summary>
        /// Zero or less means no limit on the number of bytes accepted.
        /// </summary>
        private int _maxDataSize;
        /// <summary>
        /// Chooses whether ErrorText carries the exception's message or the fixed text "No response
        /// received.".
        /// </summary>
        private bool _passBackErrorResponseMessage;

        // Output.
        private byte[] _data;

        /// <summary>
        /// Exists only when timeCalls is set; FinishedDownloading ends and drops it, so later
        /// downloads on the same instance are not timed.
        /// </summary>
        Log.TimeExecution _timeExec;

        public DataDownloader(int maxDataSize = 0, bool passBackErrorResponseMessage = true, string name = null, bool timeCalls = false)
            : base()
        {
            _maxDataSize = maxDataSize;
            _passBackErrorResponseMessage = passBackErrorResponseMessage;
            Name = name;

            if (timeCalls)
            {
                _timeExec = new Log.TimeExecution(name.HasContent() ? name : "DD");
            }

            EngineWebClient.SetupSecurityProtocol();

            // Subscribed once here, so every StartReading on this instance reports through the
            // same handler.
            DownloadDataCompleted += new DownloadDataCompletedEventHandler(DownloadDataCompletedCB);
        }

        ~DataDownloader() // Destructor.
        {
            Exit();
        }

        public bool StartReading(string url, int timeoutInSeconds)
        {
            if (Exiting)
            {
                Log.Error("We are exiting.");
                return false;
            }
            if (url == null)
            {
                Log.ErrorBadParameters();
                return false;
            }
            if (!url.StartsWith("http://") && !url.StartsWith("https://"))
            {
                Log.Error("Bad url: " + url);
                return false;
            }

            try
            {
                // Flags are reset before the timer is armed, so a Done left from an earlier
                // download cannot make the new timer callback return early.
                Done = false;
                Cancelled = false;
                Error = false;
                ErrorText = null;
                _data = null;

                // One-shot: a timeout of 30 becomes a due time of 30000 ms, and the Infinite
                // period stops it repeating.
                _cancelTimer = new Timer(CancelTimerElapsedCB, null, timeoutInSeconds * 1000, Timeout.Infinite);
                Downloading = true;
                // Returns as soon as the request is queued; the outcome arrives later through
                // DownloadDataCompletedCB.
                DownloadDataAsync(new Uri(url)); // Asynchronous.
                return true;
            }
            catch (Exception ex)
            {
                Log.Exception(ex);
                StopDownloading();
                return false;
            }
        }

        /// <summary>
        /// On timeout, Cancelled and Done are set straight away. The later completion callback then
        /// finds Done set and is ignored, so GetStatus reports Cancelled.
        /// </summary>
        private void CancelTimerElapsedCB(object state)
        {
            // Cleared first, and StopDownloading is told to leave the timer alone, since this
            // timer has already fired.
            _cancelTimer = null;
            if (Done)
            {
                return;
            }
            CancelAsync();
            Cancelled = true;
            StopDownloading(false);
        }

        /// <summary>
        /// Marks the download finished. The timer is disarmed with Change so that it cannot fire
        /// later and cancel a result that has already arrived.
        /// </summary>
        private void StopDownloading(bool deleteTimerAlso = true)
        {
            Done = true;
            Downloading = false;

            if (deleteTimerAlso && _cancelTimer != null)
            {
                _cancelTimer.Change(Timeout.Infinite, Timeout.Infinite);
                _cancelTimer = null;
            }
        }

        /// <summary>
        /// Reading e.Result throws when the download failed or was cancelled, so the catch hands
        /// that exception on as an error.
        /// </summary>
        private void DownloadDataCompletedCB(object sender, DownloadDataCompletedEventArgs e)
        {
            try
            {
                FinishedDownloading(e.Result, e.Cancelled, e.Error, null);
            }
            catch (Exception ex)
            {
                FinishedDownloading(null, false, ex, null);
            }
        }

        /// <summary>
        /// Only the first call that gets past the Exiting and Done checks takes effect. Its checks
        /// then run in a fixed order: cancelled, exception, error message, size limit, empty data.
        /// Only data that passes all of them is stored in _data.
        /// </summary>
        private void FinishedDownloading(byte[] result, bool cancelled, Exception ex, string errorMessage)
        {
            if (Exiting)
            {
                return;
            }

            // Done is already set when the timeout got here first, so a late completion changes
            // nothing.
            if (Done)
            {
                return;
            }

            StopDownloading();

            if (_timeExec != null)
            {
                _timeExec.End();
                _timeExec = null;
            }

            if (cancelled)
            {
                Log.Warning("Download was cancelled.");
                Cancelled = true;
                return;
            }
            if (ex != null)
            {
                Error = true;
                if (_passBackErrorResponseMessage)
                {
                    if (ex.Message.HasContent())
                    {
                        Log.Error("Error during download: " + ex.Message);
                        ErrorText = ex.Message;
                    }
                    else
                    {
                        Log.Error("Unspecified error during download: " + ex);
                        ErrorText = "An error occurred while downloading.";
                    }
                }
                else
                {
                    Log.Error("Error during download: " + ex);
                    ErrorText = "No response received.";
                }
                return;
            }
            if (errorMessage != null)
            {
                Error = true;
                if (_passBackErrorResponseMessage)
                {
                    Log.Error("Error during download: " + errorMessage);
                    ErrorText = ex.Message;
                }
                else
                {
                    Log.Error("Error during download: " + errorMessage);
                    ErrorText = "No response received.";
                }
                return;
            }
            // With a limit of 1000, a 1500-byte result is refused and _data stays null.
            if (_maxDataSize > 0 && result.Length > _maxDataSize)
            {
                Log.Error("Too much data downloaded (" + result.Length.ToString() + " > " + _maxDataSize.ToString() + ").");
                Error = true;
                ErrorText = "Too much data downloaded.";
                return;
            }
            if (result == null || result.Length == 0)
            {
                Log.Error("No data received.");
                Error = true;
                ErrorText = "No data received.";
                return;
            }
            _data = result;
        }

        /// <summary>
        /// Checks run from Exiting to idle to in progress. Once Done is set, Cancelled outranks
        /// Error, so a timed-out download reads Cancelled.
        /// </summary>
        public Status GetStatus()
        {
            if (Exiting)
            {
                return Status.Exiting;
            }
            if (!(Done || Downloading)) // Idle.
            {
                return Status.Idle;
            }
            if (!Done) // Downloading.
            {
                return Status.Downloading;
            }
            // Done.
            if (Cancelled)
            {
                return Status.Cancelled;
            }
            if (Error)
            {
                return Status.Error;
            }
            return Status.CompletedOk;
        }

        /// <summary>
        /// Answers true when exiting or idle as well, so a loop polling it ends; only a running
        /// download gives false.
        /// </summary>
        public bool HasCompleted()
        {
            if (Exiting)
            {
                Log.Warning("HasCompleted() called when exiting.");
                return true;
            }
            if (!(Done || Downloading)) // Idle.
            {
                Log.Error("Not doing anything.");
                return true;
            }
            return Done;
        }

        /// <summary>
        /// Returns the stored array itself, so changes made by the caller show in later calls; a
        /// failed or cancelled download leaves null.
        /// </summary>
        public byte[] GetData()
        {
            if (Downloading)
            {
                Log.Error("GetData() called when downloading.");
                return null;
            }
            if (_data == null)
            {
                Log.Error("No data");
                return null;
            }
            return _data;
        }

        public string GetDataAsText()
        {
            if (Downloading)
            {
                Log.Error("GetDataAsText() called when downloading.");
                return null;
            }
            if (_data == null)
            {
                Log.Error("No data");
                return null;
            }
            try
            {
                string ret = System.Text.Encoding.UTF8.GetString(_data);
                if (ret == null)
                {
                    Log.Error("Could not convert data to text.");
                    return null;
                }
                return ret;
            }
            catch (Exception ex)
            {
                Log.Error("Data conversion problem:");
                Log.Exception(ex);
                return null;
            }
        }

        public string[] GetDataAsLines()
        {
            string text = GetDataAsText();
            if (text.IsEmpty())
            {
                return null;
            }
            try
            {
                // Splitting on "\r\n" before the single characters keeps a Windows line break as
                // one break, and None keeps empty entries: "a\r\nb\n" gives "a", "b" and "".
                return text.Split(new string[] { "\r\n", "\r", "\n" }, StringSplitOptions.None);
            }
            catch (Exception ex)
            {
                Log.Exception(ex);
                return null;
            }
        }

        /// <summary>
        /// Only sets the flag; an active request keeps running, but its completion is then ignored.
        /// </summary>
        public void Exit()
        {
            Exiting = true;
        }
    }
}
