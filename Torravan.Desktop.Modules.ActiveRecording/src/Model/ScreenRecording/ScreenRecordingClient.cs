/*
 * Talks to a local HTTP service on the loopback address. Initialize starts a pool-thread loop that
 * reads the service's version and then posts the place and devices, sleeping between failed
 * attempts, and sets an event on the first success. WaitForInitialization blocks on that event,
 * and Close sends its DELETE only once the event is set. The loop reads Place and Devices when it
 * posts, so they must be set before Initialize.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading;
using Torravan.Platform.Commons.Logging;
using Microsoft.Practices.Unity;

namespace Torravan.Desktop.Modules.ActiveRecording.Model.ScreenRecording
{
    /// <summary>
    /// The screen recording client service on this machine (on the configured port): it is told
    /// the agent's place and devices ("api/v2/me", the body the helper builds) and whether it
    /// supports hot-seating ("api/v2/version"). Initialization is tried every ping interval, up
    /// to the configured number of attempts.
    /// </summary>
    class ScreenRecordingClient : IScreenRecordingClient
    {
        private readonly ILogger log;
        private readonly IScreenRecordingHelper helper;
        /// <summary>
        /// A manual-reset event stays set for every later waiter until the next Initialize clears
        /// it.
        /// </summary>
        private readonly ManualResetEvent initialized = new ManualResetEvent(false);
        /// <summary>
        /// Written by the pool thread and read by IsHotSeatingEnabled; it stays false until a
        /// version has been read.
        /// </summary>
        private bool hotSeating;

        public ScreenRecordingClient(IUnityContainer container, ILogger log)
        {
            this.log = log.CreateChildLogger("ScreenRecordingClient");
            helper = container.Resolve<IScreenRecordingHelper>();
        }

        public string Place { get; set; }

        public IDictionary<string, string> Devices { get; set; }

        private string Url(string path)
        {
            return (ActiveRecordingOptions.Default.ScreenRecordingClientSecureConnection ? "https" : "http") + "://127.0.0.1:"
                + ActiveRecordingOptions.Default.ScreenRecordingClientPort + "/api/v2/" + path;
        }

        public void Initialize()
        {
            // Cleared first, so after a reinitialization Close waits for the new post to succeed
            // before it sends a DELETE.
            initialized.Reset();
            ThreadPool.QueueUserWorkItem(state =>
            {
                // With a maximum of zero or less, no request is made and the event is never set.
                for (int attempt = 0; attempt < ActiveRecordingOptions.Default.ScreenRecordingClientMaxAttempts; attempt++)
                {
                    try
                    {
                        using (var web = new WebClient())
                        {
                            // The version is read before the post, so a failed post can still
                            // leave hotSeating updated from that attempt.
                            hotSeating = helper.IsHotSeatingVersion(web.DownloadString(Url("version")));
                            // Each attempt's new WebClient starts with empty headers, and the JSON
                            // content type is set only for the post.
                            web.Headers[HttpRequestHeader.ContentType] = "application/json";
                            web.UploadString(Url("me"), "POST", helper.GetApiV2MeRequestContent(ActiveRecordingOptions.Default.ScreenRecordingHTCCUri, Place, Devices));
                        }
                        initialized.Set();
                        return;
                    }
                    catch (Exception e)
                    {
                        log.DebugFormat("Screen recording client not reached (attempt {0}): {1}", attempt + 1, e.Message);
                    }
                    Thread.Sleep(ActiveRecordingOptions.Default.ScreenRecordingClientPingInterval);
                }
            });
        }

        public void WaitForInitialization(int timeout = 0)
        {
            // The WaitOne result is dropped. The default of 0 only polls, and Timeout.Infinite
            // (-1) blocks until a success.
            initialized.WaitOne(timeout);
        }

        public bool IsHotSeatingEnabled()
        {
            return hotSeating;
        }

        public void Close(bool sendEndRequest)
        {
            // WaitOne(0) tests the event without blocking, so Close never waits for an
            // initialization still in progress.
            if (!sendEndRequest || !initialized.WaitOne(0))
                return;
            try
            {
                using (var web = new WebClient())
                    web.UploadString(Url("me"), "DELETE", "");
            }
            catch (Exception e)
            {
                log.DebugFormat("Screen recording client not told of the end: {0}", e.Message);
            }
        }
    }
}
