/*
 * Code-behind for an about dialog that shows the about view model through its DataContext and also
 * carries a set of diagnostic tools. Create registers the window with the theme manager and
 * subscribes it to inactivity events, and Destroy undoes both, so the two are called as a pair
 * around the window's life. Clicks made while holding a modifier key reveal a debug grid and an
 * info window. The buttons open the executable, data and log folders, report memory, force a
 * collection, dump a stack, run a test alert, mark the log and merge a XAML resource dictionary
 * into the application. An inactivity event or Escape closes the window.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Threading;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Theming;
using Torravan.Desktop.Modules.Core;
using Torravan.Desktop.Modules.Core.InactivityTimeout;
using Torravan.Desktop.Modules.Core.Configuration;
using Torravan.Desktop.Modules.Core.Configurations;
using Torravan.Desktop.Modules.Core.Trace;
using Torravan.Desktop.Modules.Windows.IWMessageBox;
using Torravan.Desktop.WPFCommon.Controls;
using Torravan.Platform.Commons.Logging;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Unity;
using Microsoft.Win32;
using Microsoft.Practices.Composite.Regions;
using Microsoft.Practices.Composite.Wpf.Events;
using WinForm = System.Windows.Forms;

namespace Torravan.Desktop.Modules.Windows.Views.Common.Help
{
  /// <summary>
  /// Interaction logic for AboutWindow.xaml.
  /// </summary>
  public partial class AboutWindow : CustomWindow, IAboutWindow
  {
    //Delegate that closes the window
    private delegate void CloseWindowDelegate();

    private readonly IUnityContainer container;
    private readonly ILoggerManager loggerManager;
    private readonly ILogger log;
    private IEventAggregator eventAggregator;
    private SubscriptionToken subscriptionTokenInactivityDetected;
    private readonly ISystemInformation systemInformation;

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="AboutWindow"/> class.
    /// </summary>
    /// <param name="container">Unity container.</param>
    /// <param name="aboutPresentationModel"></param>
    /// <param name="loggerManager"></param>
    /// <param name="log"></param>
    /// <param name="eventAggregator"></param>
    /// <param name="systemInformation"></param>
    public AboutWindow(IUnityContainer container,
      IEventAggregator eventAggregator,
      IAboutViewModel aboutPresentationModel,
      ILoggerManager loggerManager,
      ILogger log,
      ISystemInformation systemInformation)
    {
      this.container = container;
      this.loggerManager = loggerManager;
      // Model is stored as the DataContext, which is the source the XAML bindings read the version
      // properties from.
      this.Model = aboutPresentationModel;

      // The child logger is named "AboutWindow", so every entry written by this window carries
      // that tag.
      this.log = log.CreateChildLogger("AboutWindow");
      this.eventAggregator = eventAggregator;

      this.systemInformation = systemInformation;

      //Make sure to disable resize cursor if any.
      this._maskResizeCursor = true;

      // InitializeComponent loads the XAML, and named elements such as imageLogo and gridDebug
      // exist only after this call.
      InitializeComponent();
    }
    #endregion

    /// <summary>
    /// Gets or sets RegionManager used to extract region and add element 
    /// </summary>
    public IRegionManager RegionManager { get; set; }

    /// <summary>
    /// Gets or sets the context.
    /// </summary>
    public object Context { get; set; }



    /// <summary>
    /// Subscribes on the publisher's thread with keepSubscriberReferenceAlive set to true, so the
    /// aggregator holds a strong reference to this window until Destroy unsubscribes it.
    /// </summary>
    public void Create()
    {
      this.container.Resolve<IThemeManager>().Register(this);

      // The handler can run on whichever thread publishes the event, which is why CloseWindow
      // marshals to the dispatcher.
      subscriptionTokenInactivityDetected = this.eventAggregator.GetEvent<InactivityDetectedEvent>().Subscribe(this.InactivityDetectedHandler, ThreadOption.PublisherThread, true);
    }

    /// <summary>
    /// Reverses Create, and skipping it leaves the window referenced by both the theme manager and
    /// the event aggregator.
    /// </summary>
    public void Destroy()
    {
      this.container.Resolve<IThemeManager>().Unregister(this);

      this.eventAggregator.GetEvent<InactivityDetectedEvent>().Unsubscribe(this.InactivityDetectedHandler);
    }


    public IAboutViewModel Model
    {
      // Returns null when the DataContext is not an IAboutViewModel.
      get { return this.DataContext as IAboutViewModel; }
      set { this.DataContext = value; }
    }

    #region Event Handlers

    /// <summary>
    /// Behavior for close about window.
    /// </summary>
    /// <param name="sender">Source sender.</param>
    /// <param name="e">Event arguments associated with event.</param>
    private void buttonOK_Click(object sender, RoutedEventArgs e)
    {
      // DialogResult is written only when it already holds a value, so when none is set the click
      // simply closes the window.
      if (this.DialogResult.HasValue)
      {
        this.DialogResult = true;
      }

      this.Close();
    }

    /// <summary>
    /// Behavior for move window.
    /// </summary>
    /// <param name="sender">Source sender.</param>
    /// <param name="e">Event arguments associated with event.</param>
    private void TitleBar_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
      // DragMove moves the window while the left button stays pressed, and it has to be called
      // from a left-button-down handler like this one.
      this.DragMove();
    }

    #region CTI Plugger
    private void aboutWindow_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
      // Swallows the left-button press whenever Ctrl, Alt or Shift is held, so controls under the
      // mouse do not act on it and only the button-up handler below responds.
      e.Handled = (Keyboard.Modifiers & ModifierKeys.Control) > 0 || (Keyboard.Modifiers & ModifierKeys.Alt) > 0 || (Keyboard.Modifiers & ModifierKeys.Shift) > 0;
    }

    private void aboutWindow_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
    {
      if ((Keyboard.Modifiers & ModifierKeys.Control) > 0
          || (Keyboard.Modifiers & ModifierKeys.Alt) > 0
          || (Keyboard.Modifiers & ModifierKeys.Shift) > 0)
      {
        // The debug grid replaces the logo only when the SecurityEnableDebugInformation option is
        // true, and once shown it stays visible for the life of the window.
        if (WindowsOptions.Default.SecurityEnableDebugInformation == true)
        {
          this.imageLogo.Visibility = System.Windows.Visibility.Collapsed;
          this.gridDebug.Visibility = System.Windows.Visibility.Visible;
        }

        // Alt and Shift together, with or without Ctrl, also open a non-modal InfoWindow whatever
        // the debug option says, and each such click opens a new one.
        if ((Keyboard.Modifiers & ModifierKeys.Alt) > 0
            && (Keyboard.Modifiers & ModifierKeys.Shift) > 0)
        {
          InfoWindow infoDialog = new InfoWindow();
          infoDialog.Show();
        }
      }
    }
    #endregion

    /// <summary>
    /// Opens the executable folder in the shell's file browser by starting the folder path with
    /// UseShellExecute and the "Open" verb. A missing folder shows its path in a message box, and
    /// any exception is logged and not rethrown.
    /// </summary>
    private void buttonExeFolder(object sender, RoutedEventArgs e)
    {
      try
      {
        string executableFolder = this.container.Resolve<IFolderManager>().GetExeFolder();

        // Launch the IW Folder in explorer
        if (Directory.Exists(executableFolder))
        {
          Process process = new Process();
          process.StartInfo.FileName = executableFolder;
          process.StartInfo.Verb = "Open";
          process.StartInfo.UseShellExecute = true;
          process.Start();
        }
        else
        {
          System.Windows.MessageBox.Show(string.Format(CultureInfo.InvariantCulture, "The folder {0} doesn't exist", executableFolder));
        }
      }
      catch (Exception ex)
      {
        this.log.Error("buttonExeFolder, Exception", ex);
      }
    }

    /// <summary>
    /// Opens the application data folder and then, if RecordLocation is set, that location too,
    /// whether or not the first folder existed. Both launches share one try block, so an exception
    /// on the first skips the second.
    /// </summary>
    private void buttonDataFolder(object sender, RoutedEventArgs e)
    {
      try
      {
        // Get the data folder
        string dataFolder = this.container.Resolve<IFolderManager>().GetApplicationDataFolder();

        // Launch the IW Folder in explorer
        if (Directory.Exists(dataFolder))
        {
          Process process = new Process();
          process.StartInfo.FileName = dataFolder;
          process.StartInfo.Verb = "Open";
          process.StartInfo.UseShellExecute = true;
          process.Start();
        }
        else
        {
          System.Windows.MessageBox.Show(string.Format(CultureInfo.InvariantCulture, "The folder {0} doesn't exist", dataFolder));
        }

        // Launch Interaction folder in explorer
        if (!string.IsNullOrEmpty(ConfigExternalUser.RecordLocation))
        {
          Process process = new Process();
          process.StartInfo.FileName = ConfigExternalUser.RecordLocation;
          process.StartInfo.Verb = "Open";
          process.StartInfo.UseShellExecute = true;
          process.Start();
        }
      }
      catch (Exception ex)
      {
        this.log.Error("buttonDataFolder, Exception", ex);
      }
    }

    private void buttonLogFolder(object sender, RoutedEventArgs e)
    {
      try
      {
        // The folder comes from the current log file path, so for example logs\app.log opens logs.
        FileInfo logFileInfo = new FileInfo(this.loggerManager.LogFilePath);

        // Launch Log folder in explorer
        if (logFileInfo.Directory.Exists)
        {
          // Disposing the Process right after Start only releases this object; the shell window it
          // launched stays open.
          using (Process process = new Process())
          {
            process.StartInfo.FileName = logFileInfo.DirectoryName;
            process.StartInfo.Verb = "Open";
            process.StartInfo.UseShellExecute = true;
            process.Start();
          }
        }
        else
        {
          System.Windows.MessageBox.Show(string.Format(CultureInfo.InvariantCulture, "The folder {0} doesn't exist", logFileInfo.DirectoryName));
        }
      }
      catch (Exception ex)
      {
        this.log.Error("buttonLogFolder, Exception", ex);
      }
    }

    private void buttonMemoryInformation(object sender, RoutedEventArgs e)
    {
      // The same memory text is written to the log at Info level and shown in a modal message box,
      // and DestroyBoxResult is called after that box returns.
      string data = this.systemInformation.MemoryInformation("Memory Information");
      this.log.Info(data);
      IWMessageBoxView.Show(this, data, "Memory Information", IWMessageBoxButtons.Ok, MessageBoxIcon.Information);
      IWMessageBoxView.DestroyBoxResult();
    }

    private void buttonGC(object sender, RoutedEventArgs e)
    {
      // Memory figures before and after are logged only at debug level, but the collection on the
      // following line always runs.
      if (this.log.IsDebugEnabled)
      {
        this.log.Debug(this.systemInformation.MemoryInformation("Before GC"));
      }

      System.GC.Collect();

      if (this.log.IsDebugEnabled)
      {
        this.log.Debug(this.systemInformation.MemoryInformation("After GC"));
      }
    }

    private void buttonThreadDump(object sender, RoutedEventArgs e)
    {
      // At any level above debug the dump is neither built nor written, so the button does
      // nothing.
      if (this.log.IsDebugEnabled)
      {
        this.log.Debug(ThreadsDump());
      }
    }

    private static string ThreadsDump()
    {
      var sb = new System.Text.StringBuilder();
      List<Thread> threadList = new List<Thread>();
      // The list holds only the current thread, which here is the one running the click handler,
      // so the dump is that thread's name and stack followed by two blank lines.
      threadList.Add(Thread.CurrentThread);
      foreach (Thread t in threadList)
      {
        if (t.IsAlive)
        {
          sb.Append("THREAD NAME: " + t.Name);
          sb.Append(GetStackTrace(t));
          sb.AppendLine(); sb.AppendLine();
        }
      }
      return sb.ToString();
    }

    /// <summary>
    /// Formats each frame as "   at Namespace.Type.Method(Type name, Type name)", adding " in
    /// file:line N" when source information is available, and separates frames with newlines.
    /// </summary>
    private static string GetStackTrace(Thread t)
    {
      string newLine = Environment.NewLine;
      var sb = new System.Text.StringBuilder(255);
      var trace = new StackTrace(t, true);

      for (int i = 0; i < trace.FrameCount; i++)
      {
        StackFrame frame = trace.GetFrame(i);
        sb.Append("   at ");

        MethodBase method = frame.GetMethod();
        Type declaringType = method.DeclaringType;

        // DeclaringType can be null for a method that belongs to no type, and then only the method
        // name is written.
        if (declaringType != null)
        {
          var nameSpace = declaringType.Namespace;
          if (nameSpace != null)
          {
            sb.Append(nameSpace);
            sb.Append(".");
          }
          sb.Append(declaringType.Name);
          sb.Append(".");
        }
        sb.Append(method.Name);
        sb.Append("(");

        ParameterInfo[] parameters = method.GetParameters();
        for (int j = 0; j < parameters.Length; j++)
        {
          // The variable starts as the placeholder and is replaced by the parameter's type name
          // whenever a type is present.
          string unknownType = "<UnknownType>";
          if (parameters[j].ParameterType != null)
          {
            unknownType = parameters[j].ParameterType.Name;
          }
          sb.Append((j == 0 ? "" : ", ")
            + unknownType
            + " "
            + parameters[j].Name);
        }
        sb.Append(")");

        // An IL offset of -1 means the offset is unknown, and then file and line are not looked
        // up.
        if (frame.GetILOffset() != -1)
        {
          string fileName = null;

          // A SecurityException while reading the file name is swallowed, so the rest of the dump
          // is still produced.
          try
          {
            fileName = frame.GetFileName();
          }
          catch (System.Security.SecurityException)
          {
            // ignore 
          }

          if (fileName != null)
          {
            sb.Append(" in " + fileName + ":line " + frame.GetFileLineNumber());
          }
        }

        // No newline follows the last frame, which lets ThreadsDump control the spacing between
        // threads.
        if (i != trace.FrameCount - 1)
          sb.Append(newLine);
      }

      return sb.ToString();
    }

    private void buttonDump(object sender, RoutedEventArgs e)
    {
      // Runs the application core's TestAlertCommand with a null parameter.
      this.container.Resolve<Views.Toolbar.IApplicationCore>().TestAlertCommand.Execute(null);
    }

    /// <summary>
    /// Parses a user-picked XAML file and merges its root into the application resources when that
    /// root is a ResourceDictionary. Any other root is parsed and then discarded, and read or parse
    /// errors appear in a message box with the exception text.
    /// </summary>
    private void buttonXAML(object sender, RoutedEventArgs e)
    {
      Stream stream = null;
      using (WinForm.OpenFileDialog openFileDialog = new WinForm.OpenFileDialog())
      {
        if (openFileDialog != null)
        {
          openFileDialog.Filter = "xaml files (*.xaml)|*.xaml|All files (*.*)|*.*";
          openFileDialog.FilterIndex = 1;
          openFileDialog.RestoreDirectory = true;

          if (openFileDialog.ShowDialog() == WinForm.DialogResult.OK)
          {
            try
            {
              if ((stream = openFileDialog.OpenFile()) != null)
              {
                using (stream)
                {
                  var content = XamlReader.Load(stream);
                  var dict = content as ResourceDictionary;
                  if (dict != null)
                  {
                    // Dictionaries merged later take precedence, so keys in this one override the
                    // same keys in earlier merged dictionaries, and DynamicResource references
                    // pick up the change.
                    Application.Current.Resources.MergedDictionaries.Add(dict);
                  }
                }
              }
            }
            catch (Exception ex)
            {
              MessageBox.Show("Error: Could not read file from disk. Original error: " + ex.Message);
            }
          }
        }
      }
    }

    #endregion

    #region InactivityDetectedHandler

    private void CloseWindow()
    {
      try
      {
        // When called off the UI thread, the method posts itself to the dispatcher at Send
        // priority and returns, and the posted call then closes the window through the else
        // branch. With no Application.Current it closes on the current thread.
        if (Application.Current != null && Application.Current.Dispatcher != null
            && Application.Current.Dispatcher.CheckAccess() == false)
        {
          Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Send,
            new AboutWindow.CloseWindowDelegate(CloseWindow));
        }
        else
        {
          this.Close();
        }
      }
      catch (InvalidOperationException iOpx)
      {
        this.log.Error("InvalidOperationException exception while closing window. Exception is " + iOpx.ToString());
      }
      catch (Exception ex)
      {
        this.log.Error("Exception while closing window. Exception is " + ex.ToString());
      }
    }

    private void InactivityDetectedHandler(object o)
    {
      // The event argument is ignored, so any inactivity event closes the window.
      log.Debug("Inactivity detected. Hide interaction window");
      this.CloseWindow();
    }
    #endregion

    #region Markup

    private void buttonLogMark(object sender, RoutedEventArgs e)
    {
      string input = "EmptyTag";
      // The prompt starts with "EmptyTag". When InputBox returns true the tag is logged at debug
      // level wrapped in MARKUP_SEPARATOR tags, giving a marker that can be searched for in the
      // log.
      if (MarkupInput.MarkupInputWindow.InputBox("LogMarker", "Enter the tag Name As appeared in the Log", ref input))
      {
        log.DebugFormat("<MARKUP_SEPARATOR>{0}</MARKUP_SEPARATOR>", input);
      }
    }

    #endregion

    #region Event Handlers

    private void CustomWindow_KeyDown(object sender, KeyEventArgs e)
    {
      switch (e.Key)
      {
        case Key.Escape: e.Handled = true; this.Close(); break;
        // Keys other than Escape are left unhandled so they keep routing.
        default: e.Handled = false; break;
      }
    }
    #endregion
  }
}
