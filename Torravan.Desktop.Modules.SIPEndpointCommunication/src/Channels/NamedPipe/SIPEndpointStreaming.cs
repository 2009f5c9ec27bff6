#region Using Directives
using System;
using System.Collections.Generic;
using System.IO;
using System.ServiceModel;
using System.Windows;
using Torravan.Desktop.Infrastructure.DependencyInjection;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Desktop.Infrastructure.Theming;
using Torravan.Platform.Commons.Logging;
using Torravan.Desktop.Modules.Windows;
using SIPEndpointSDKApplication;
using Tomers.WPF.Localization;
using Microsoft.Practices.Unity;
using System.Collections.Generic;
#endregion

namespace Torravan.Desktop.Modules.SIPEndpointCommunication.Channels.NamedPipe
{
    /// <summary>
    ///  Encapsulates access to the SIP Endpoint Streaming.
    /// </summary>
    public class SIPEndpointStreaming : IDisposable
    {
        // List all possible operations
        #region List all possible operations

        private const string OPERATION_CHANGE_THEME = "ChangeTheme";

        private const string OPERATION_WINDOWS_OPTIONS = "WindowsOptions";

        private const string OPERATION_RELEASE_ACTIVE_SESSIONS = "ReleaseActiveSessions";

        private const string PARAMETER_FONT_SIZE_RATIO = "FontSizeRatio";

        #endregion

        private ILogger _logger;
        private IThemeManager _themeManager;
        private IXServiceSIPEndpoint _serviceSIPEndpoint;

        /// <summary>
        /// Occurs when the streaming is complete.
        /// </summary>
        public EventHandler StreamingDone;

        /// <summary>
        /// Initializes a new instance of the <see cref="SIPEndpointStreaming"/> class.
        /// </summary>
        public SIPEndpointStreaming(ILogger logger)
        {
            _logger = logger.CreateChildLogger("SIPEndpointStreaming");

            _logger.Debug("SIPEndpointStreaming()");

            IUnityContainer container = ContainerAccessPoint.Container;

            _themeManager = container.Resolve<IThemeManager>();

            // The handler keeps this instance reachable from the LanguageContext singleton until
            // Dispose removes it, so Dispose must be called to stop the pushes.
            LanguageContext.Instance.PropertyChanged += this.Instance_PropertyChanged;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        public void Dispose()
        {
            LanguageContext.Instance.PropertyChanged -= this.Instance_PropertyChanged;
        }

        /// <summary>
        /// Open the streamer.
        /// </summary>
        /// <param name="serviceSIPEndpoint">XServiceSIPEndpoint to stream file's content</param>
        /// <param name="isHttp">Is HTTP</param>
        /// <param name="server">server</param>
        /// <param name="dn">dn</param>
        /// <returns>
        /// Returns true if successful connection
        /// </returns>
        public bool Start(IXServiceSIPEndpoint serviceSIPEndpoint, bool isHttp, string server, string dn)
        {
            _logger.Debug("Start()");

            // This reference must be set before any ChangeTheme, ChangeWindowsOptions or
            // ReleaseActiveSessions call. A language change raised before Start is ignored.
            _serviceSIPEndpoint = serviceSIPEndpoint;

            // The channel is created only for non-HTTP endpoints. For HTTP, NamedPipeStreamer on
            // the service is left as it was, and the method still returns true.
            if (!isHttp)
            {
                // Named PIPE streaming

                String pipeAddressString = SIPEndpointCommunication.PIPE_URI + dn + "_" + server + "/" + dn;
                _logger.DebugFormat("Name of the streaming named pipe is {0}", pipeAddressString);

                EndpointAddress endpointAddressStreaming = new EndpointAddress(pipeAddressString);
                NetNamedPipeBinding wcfBindingStreaming = new NetNamedPipeBinding();

                // CreateChannel does not connect. A missing or unreachable pipe only shows up on
                // the first call through the channel, which is why this method cannot report a
                // failed connection.
                IServiceSIPEndpointStreaming namedPipeStreaming =
                    ChannelFactory<IServiceSIPEndpointStreaming>.CreateChannel(
                        wcfBindingStreaming, endpointAddressStreaming);

                // save namedPipeStreaming
                _serviceSIPEndpoint.NamedPipeStreamer = namedPipeStreaming;

                _logger.Debug("SIPEndpointStreaming on address " + pipeAddressString);
            }

            return true;
        }

        /// <summary>
        /// Create memory stream from specified resource.
        /// </summary>
        /// <param name="path">Specifies the path.</param>
        /// <returns>Memory Stream</returns>
        private MemoryStream MemoryStreamFromResource(string path)
        {
            _logger.Debug("MemoryStreamFromResource() -- path: " + path);

            MemoryStream dataStream = null;

            System.IO.Stream inStream = null;
            try
            {
                if (path.StartsWith("pack:", StringComparison.OrdinalIgnoreCase))
                {
                    // Pack URIs only parse once the "pack" scheme is known, and it is normally
                    // registered only when a WPF Application exists. Registering it here lets new
                    // Uri(path) succeed without one. The check is needed because registering the
                    // same scheme twice throws.
                    if (!UriParser.IsKnownScheme("pack"))
                    {
                        UriParser.Register(new GenericUriParser(GenericUriParserOptions.GenericAuthority), "pack", -1);
                    }

                    inStream = System.Windows.Application.GetResourceStream(new Uri(path)).Stream;
                }
                else
                {
                    inStream = File.Open(path, FileMode.Open, FileAccess.Read, FileShare.Read);
                }

                if (inStream != null)
                {
                    dataStream = new MemoryStream();
                    // The copy leaves the MemoryStream positioned at its end. A reader must seek
                    // to 0 before using it.
                    inStream.CopyTo(dataStream);
                }
            }
            catch (Exception e)
            {
                // Any failure is logged and null is returned, so callers must expect null.
                // inStream is not closed on either path.
                _logger.Warn("MemoryStreamFromResource() -- exception: " + e.Message);
            }

            return dataStream;
        }

        /// <summary>
        /// Create file from resourses for Named Pipe.
        /// </summary>
        /// <param name="dictionaryId">Dictionary ID</param>
        /// <param name="resourceId">Resourse ID</param>
        /// <returns>Created file</returns>
        private OperationContent CreateFileFromResourses(string dictionaryId, string resourceId)
        {
            OperationContent operationContent = null;

            return operationContent;
        }

        /// <summary>
        /// Create Resource Dictionary. Draw 'Hide Thumbnail' button in Docked state.
        /// </summary>
        private void CreateResourceDictionary()
        {
            OperationContent hideThumbnailButtonNewFileContent =
                this.CreateFileFromResourses("Common.Images.Video.SwitchViews", "HideThumbnailButtonNew");

            try
            {
                // Nothing is streamed unless both the content and its FileContent are present. Any
                // exception from Stream is swallowed so a failed image push cannot interrupt the
                // caller.
                if (hideThumbnailButtonNewFileContent != null && hideThumbnailButtonNewFileContent.FileContent != null)
                {
                    _serviceSIPEndpoint.Stream(hideThumbnailButtonNewFileContent);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Called when [property change language].
        /// </summary>
        private void Instance_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only "Culture" or "Dictionary" changes trigger a push; other LanguageContext
            // property changes are ignored. e.PropertyName may be null or empty when all
            // properties changed, and then ToString() on null would throw.
            if (_serviceSIPEndpoint == null)
            {
                return;
            }

            if (e.PropertyName.ToString() == "Culture" || e.PropertyName.ToString() == "Dictionary")
            {
                this.ChangeTheme();
            }
        }

        /// <summary>
        /// Change theme to use the new images from the new theme.
        /// </summary>
        public void ChangeTheme()
        {
            // The font-size ratio is sent before the theme name, so the endpoint receives the
            // options first and the theme second on every language change.
            this.ChangeWindowsOptions();

            string strTheme = _themeManager.CurrentTheme.Name;

            OperationContent taskContent = new OperationContent
                                           {
                                               Operation = OPERATION_CHANGE_THEME, 
                                               Parameter = strTheme
                                           };

            bool changeThemeStatus = _serviceSIPEndpoint.Stream(taskContent);
        }

        /// <summary>
        /// Change Windows Options, such as Font size.
        /// </summary>
        public void ChangeWindowsOptions()
        {
            Dictionary<string, object> parameters = new Dictionary<string, object>();
            // The ratio is sent as an untyped object under "FontSizeRatio", so the endpoint must
            // read it back under the same key and type.
            parameters.Add(PARAMETER_FONT_SIZE_RATIO, WindowsOptions.Default.GUIFontSizeRatio);

            OperationContent optionsContent = new OperationContent
            {
                Operation = OPERATION_WINDOWS_OPTIONS,
                Parameters = parameters
            };

            var windowsOptionsStatus = _serviceSIPEndpoint.Stream(optionsContent);
        }

        /// <summary>
        /// Release active sessions.
        /// </summary>
        public void ReleaseActiveSessions()
        {
            // This operation has no parameter. The operation name alone tells the endpoint to
            // release its sessions.
            OperationContent taskContent = new OperationContent
            {
                Operation = OPERATION_RELEASE_ACTIVE_SESSIONS
            };

            bool releaseActiveSessionsStatus = _serviceSIPEndpoint.Stream(taskContent);
        }
    }
}
