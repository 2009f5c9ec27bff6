/*
 * Creates the application-wide about and help commands and publishes them through
 * WPFCommon.HelpProvider. ShowAboutCommand keeps at most one about window open. The first call
 * builds it from the view manager's AboutWindow shell and shows it non-modally, and later calls
 * only attach an owner and activate it. Its Closed handler removes the shell and clears the
 * reference, so the next call builds a new window. ShowHelpCommand opens a configured help page
 * or, when none is set, a URL that GetTopicURL builds from the help options, the entry assembly's
 * version, a culture and a topic.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Reflection;
using System.Windows;
using System.Windows.Input;
using Torravan.Desktop.Infrastructure.Localization;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Platform.Commons.Logging;
using Microsoft.Practices.Composite.Wpf.Commands;
using Microsoft.Practices.Unity;

namespace Torravan.Desktop.Modules.Windows.Views.Common.Help
{
  class HelpController : IHelpController
  {
    const string HELP_PRODUCT_KEY = "IW";
    const string HELP_TOPIC_PREFIX = "Help";
    const string HELP_WELCOME_TOPIC = "Welcome";

    private readonly IUnityContainer container;
    private readonly ILogger log;
    /// <summary>
    /// The currently open about window, or null when none is open.
    /// </summary>
    private Window aboutWindow;

    public HelpController(IUnityContainer container, ILogger log)
    {
      this.container = container;

      this.log = log.CreateChildLogger("HelpController");
      this.log.Debug("HelpController()");

      ShowAboutCommand = new DelegateCommand<object>(parameter =>
        {
          this.log.Debug("ShowAboutCommand");

          if (aboutWindow == null)
          {
            IAboutWindow newaboutWindow = container.Resolve<IViewManager>().InstantiateShell("RootAboutRegion", "AboutWindow", "AboutWindow", null).View as IAboutWindow;
            aboutWindow = newaboutWindow as Window;

            // If the created view is not a Window, aboutWindow stays null, nothing is shown, and
            // the next call tries again.
            if (aboutWindow != null)
            {
              // Only set the owner if the main window is visible 
              if (Application.Current.MainWindow.IsVisible)
              {
                aboutWindow.Owner = Application.Current.MainWindow;
              }

              // Subscribe to the closed event so the window is removed from the Region and associated shell resets
              aboutWindow.Closed += this.aboutWindow_Closed;
              
              aboutWindow.Show();
            }
          }
          else
          {
            // A window created while the main window was hidden gets its owner here, once the main
            // window is visible.
            if (aboutWindow.Owner==null && Application.Current.MainWindow.IsVisible)
            {
              aboutWindow.Owner = Application.Current.MainWindow;
            }
            aboutWindow.Activate();
          }
        });

      ShowHelpCommand = new DelegateCommand<string>(topic =>
      {
        this.log.Debug(string.Format(CultureInfo.InvariantCulture, "ShowHelpCommand({0})", topic));

        if (string.IsNullOrEmpty(topic))
        {
          this.log.Debug("Passed help topic is null or empty, set default topic to Welcome page");
          // An empty or null topic falls back to the Welcome page.
          topic = HELP_WELCOME_TOPIC;
        }

        string welcomePage = WindowsOptions.Default.ApplicationHelpWelcomePage;
        // A configured ApplicationHelpWelcomePage is used as it is, and the topic is then ignored.
        if (string.IsNullOrEmpty(welcomePage))
        {
          Version productVersion = Assembly.GetEntryAssembly().GetName().Version;
          CultureInfo pageCulture = null;
          string helpLocale = WindowsOptions.Default.ApplicationHelpLocale;
          if (!string.IsNullOrEmpty(helpLocale))
            pageCulture = CultureInfo.GetCultureInfo(helpLocale);
          if (pageCulture == null)
            pageCulture = Language.Current.Culture;

          welcomePage =
            GetTopicURL(
              WindowsOptions.Default.ApplicationHelpSite,
              WindowsOptions.Default.ApplicationHelpRedirectPage,
              productVersion,
              pageCulture,
              topic);
        }

        try
        {
          if (!string.IsNullOrEmpty(welcomePage))
          {
            // The URL is passed to Process.Start, so the shell opens it with the default handler,
            // and launch errors are logged as warnings.
            Process.Start(welcomePage);
          }
          else
          {
            this.log.Warn("Cannot display help, computed help url is empty");
          }
        }
        catch (Exception ex)
        {
          this.log.WarnFormat("Exception while launching help topic url {0}: {1}", welcomePage, ex.Message);
        }
      });

      // Views can then invoke these commands through HelpProvider without holding a reference to
      // this controller.
      WPFCommon.HelpProvider.ShowAboutCommand = this.ShowAboutCommand;
      WPFCommon.HelpProvider.ShowHelpCommand = this.ShowHelpCommand;
    }

    /// <summary>
    /// Unhooks the handler and removes the AboutWindow shell, then clears the field so the next
    /// ShowAboutCommand creates a fresh window.
    /// </summary>
    void aboutWindow_Closed(object sender, EventArgs e)
    {
      // Window has been closed - remove the event handler and remove the view from the region and update the association
      this.aboutWindow.Closed -= this.aboutWindow_Closed;
      container.Resolve<IViewManager>().RemoveShell("AboutWindow");
      this.aboutWindow = null;
    }

    #region IHelpController Members

    /// <summary>
    /// Command that display about window.
    /// </summary>
    public ICommand ShowAboutCommand { get; private set; }

    /// <summary>
    /// Command that displays the help topic
    /// </summary>
    public ICommand ShowHelpCommand { get; private set; }

    /// <summary>
    /// Get help url for a given product version, culture and topic
    /// </summary>
    /// <param name="productVersion">Product version</param>
    /// <param name="culture">Product current culture</param>
    /// <param name="topic">Help topic</param>
    /// <returns>Url string</returns>
    public string GetTopicURL(string wikiBaseUrl, string redirectorRoot, Version productVersion, CultureInfo culture, string topic)
    {
      // Integer division drops the last two digits of the build number, so for example version
      // 8.1.202 becomes "8.1.2".
      string version = string.Format("{0}.{1}.{2}", productVersion.Major, productVersion.Minor, productVersion.Build / 100);
      // For en-US no culture is written, giving site/root/IW.8.1.2.Help.Welcome. Any other culture
      // inserts its name, giving site/root/IW.8.1.2.fr-FR.Help.Welcome.
      if (culture == CultureInfo.GetCultureInfo("en-US"))
      {
        return string.Format("{0}/{1}/{2}.{3}.{4}.{5}", wikiBaseUrl, redirectorRoot, HELP_PRODUCT_KEY, version, HELP_TOPIC_PREFIX, topic);
      }
      else
      {
        return string.Format("{0}/{1}/{2}.{3}.{4}.{5}.{6}", wikiBaseUrl, redirectorRoot, HELP_PRODUCT_KEY, version, culture.Name, HELP_TOPIC_PREFIX, topic);
      }
    }

    #endregion
  }
}
