/*
 * A single WCF service object takes operation requests and applies them to the desktop UI on its
 * dispatcher thread. Stream moves each call onto the UI thread, then picks a handler by the
 * operation's name. The handlers change the theme, release active sessions, or scale fonts and
 * images by one ratio. ChangeWindowsOptions reads that ratio from the parameter dictionary and
 * hands it to managers resolved from the shared container. Result only stores an OperationContent
 * that callers set and read; it starts as null.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Deployment.Application;
using System.Diagnostics;
using System.Drawing;
using System.Net.NetworkInformation;
using System.Resources;
using System.ServiceModel;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.FontSize;
using Torravan.Desktop.Infrastructure.ImageSize;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure.DependencyInjection;
using Torravan.Desktop.Infrastructure.Localization;
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Desktop.Infrastructure.Theming;
using Torravan.Platform.Commons.Logging;
using Torravan.Sip.Endpoint;
using Microsoft.Practices.Unity;

namespace SIPEndpointSDKApplication
{
	/// <summary>
	/// With a single instance context, WCF serves every client call with this one object, so
	/// _result is shared across all callers.
	/// </summary>
	[ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
	public class ServiceSIPEndpointStreaming : BaseServiceSIPEndpoint, IServiceSIPEndpointStreaming, IDisposable
	{
		#region Constants

		/// <summary>
		/// Stream matches these names exactly, case included; any other name matches no case and
		/// Stream returns false.
		/// </summary>
		private const string OPERATION_CHANGE_THEME = @"ChangeTheme";
		private const string OPERATION_WINDOWS_OPTIONS = @"WindowsOptions";
		private const string OPERATION_RELEASE_ACTIVE_SESSIONS = @"ReleaseActiveSessions";

		/// <summary>
		/// ChangeWindowsOptions looks this key up in the operation's Parameters dictionary.
		/// </summary>
		private const string PARAMETER_FONT_SIZE_RATIO = @"FontSizeRatio";

		#endregion

		#region Variables
		private readonly ILogger _logger;
		/// <summary>
		/// Only the Result property sets and reads this.
		/// </summary>
		private OperationContent _result;

		#endregion

		#region Constructors

		public ServiceSIPEndpointStreaming(ILogger logger) : base(logger)
		{
			_logger = logger.CreateChildLogger(@"ServiceSIPEndpointStreaming");
			_logger.Debug(@"ServiceSIPEndpointStreaming()");

			_result = null;
		}

		#endregion

		#region IDispose Implementation

		#region Static Methods

		#endregion

		#region Public Methods

		public void Dispose()
		{
			base.Dispose();
		}

		#endregion

		#region Protected Methods

		#endregion

		#region Event Handling

		#endregion

		#region Private Methods
		private void PrintResources()
		{
		}

		/// <summary>
		/// The stream is first decoded as an image; if that throws, a warning is logged and no
		/// resource file is written. Otherwise the stream is stored under resourceId in a
		/// .resources file at a relative path, so it lands in the current working directory.
		/// </summary>
		private void MemoryStreamToResourceBitmap(string resourceId, System.IO.MemoryStream stream)
		{
			_logger.Debug(@"MemoryStreamToResourceBitmap() in");
			try
			{
				var img = System.Drawing.Image.FromStream(stream);

				using (ResourceWriter resourceWriter = new ResourceWriter(@"InteractionWorkspaceSIPEndpoint.Properties.Resources.resources"))
				{
					resourceWriter.AddResource(resourceId, stream);
					resourceWriter.Generate();
					_logger.Debug(@"MemoryStreamToResourceBitmap() -- Resources generated");
					PrintResources();
					resourceWriter.Dispose();
				}
			}
			catch (Exception ex)
			{
				_logger.Warn(@"MemoryStreamToResourceBitmap() -- Exception: " + ex.Message);
			}

		}

		#endregion

		#region IServiceSIPEndpointStreaming implementation
		private delegate bool StreamDelegate(OperationContent operation);
		public virtual bool Stream(OperationContent operation)
		{
			_logger.Debug(@"Stream() in");

			// Commands must run on the UI thread; calls from any other thread are re-sent
			// synchronously through the dispatcher and this call then passes the outcome of the
			// operation on the UI thread back to the caller.
			if (!System.Windows.Application.Current.Dispatcher.CheckAccess())
			{
				try
				{
					// Invoke blocks until the UI-thread call finishes, and its object result is
					// unboxed to bool; failures in dispatching are logged at debug level and give
					// false.
					return (bool)System.Windows.Application.Current.Dispatcher.Invoke(
						new StreamDelegate(Stream), new object[] { operation });
				}
				catch (Exception ex)
				{
					_logger.Debug(@"Stream() -- Exception: " + ex.Message);
					return false;
				}
			}

			bool result = false;

			// A null operation gives false without touching any manager.
			if (operation == null)
			{
				_logger.Debug(@"Stream() -- operation is null");
				return result;
			}

			_logger.Debug(@"Stream() in -- Operation: " + operation.Operation);

			try
			{
				switch (operation.Operation)
				{
					case OPERATION_WINDOWS_OPTIONS:
						result = ChangeWindowsOptions(operation.Parameters);
						break;
					case OPERATION_CHANGE_THEME:
						// The theme manager is resolved from the container on each call, and this
						// case reads the single Parameter value rather than the dictionary.
						IThemeManager themeManager = ContainerAccessPoint.Container.Resolve<IThemeManager>();
						result = themeManager.ChangeTheme(operation.Parameter);
						break;
					// result is not assigned here, so Stream returns false for this operation once
					// the release finishes.
					case OPERATION_RELEASE_ACTIVE_SESSIONS:
						ReleaseActiveSessions();
						break;
				}
			}
			catch (Exception ex)
			{
				// An exception from any handler is logged as a warning and reported as false.
				_logger.Warn(@"Stream(), Exception: " + ex.Message);
				return false;
			}

			return result;
		}

		public OperationContent Result
		{
			get { return _result; }
			set { _result = value; }
		}

		private bool ChangeWindowsOptions(Dictionary<string, object> parameters)
		{
			_logger.Debug(@"ChangeWindowsOptions() in");

			// The default of 1 is applied when parameters is null or has no ratio key.
			double fontSizeRatio = 1;

			if (parameters != null)
			{
				if (parameters.ContainsKey(PARAMETER_FONT_SIZE_RATIO))
				{
					object objFontSizeRatio = parameters[PARAMETER_FONT_SIZE_RATIO];
					// Only double, decimal and int are accepted: an int 2 becomes 2.0 and a
					// decimal 1.25 becomes 1.25. Any other type, such as the string "1.5", is
					// logged as an error and gives false before any manager is called.
					if (objFontSizeRatio is double)
					{
						fontSizeRatio = (double)parameters[PARAMETER_FONT_SIZE_RATIO];
					}
					else if (objFontSizeRatio is decimal)
					{
						fontSizeRatio = (double)(decimal)parameters[PARAMETER_FONT_SIZE_RATIO];
					}
					else if (objFontSizeRatio is int)
					{
						fontSizeRatio = (int)parameters[PARAMETER_FONT_SIZE_RATIO];
					}
					else
					{
						_logger.ErrorFormat(@"ChangeWindowsOptions() -- Parameter Type: {0}", objFontSizeRatio.GetType().ToString());
						return false;
					}
				}
			}
			_logger.DebugFormat(@"ChangeWindowsOptions() -- FontSizeRatio: {0}", fontSizeRatio);

			// FontSizeRatio
			IFontSizeManager fontSizeManager = ContainerAccessPoint.Container.Resolve<IFontSizeManager>();
			fontSizeManager.ApplyFontSizeRatio(fontSizeRatio);
			// ImageSizeRatio
			IImageSizeManager imageSizeManager = ContainerAccessPoint.Container.Resolve<IImageSizeManager>();
			imageSizeManager.ApplyImageSizeRatio(fontSizeRatio);

			return true;
		}

		#endregion
		/// <summary>
		/// Stream calls this on the UI thread; it is virtual, so a subclass can give it a body.
		/// </summary>
		public virtual void ReleaseActiveSessions()
		{

		}
	}

	#endregion
}
