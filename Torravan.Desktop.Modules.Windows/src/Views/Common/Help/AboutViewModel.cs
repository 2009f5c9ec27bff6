using System;
using System.ComponentModel;
using Torravan.Desktop.Infrastructure.Localization;
using Torravan.Desktop.Infrastructure.Theming;
using Torravan.Desktop.Modules.Windows.Update;

namespace Torravan.Desktop.Modules.Windows.Views.Common.Help
{
  /// <summary>
  /// View model for about window.
  /// </summary>
  internal class AboutViewModel : IAboutViewModel, INotifyPropertyChanged
  {
    private string version;
    private string deploymentVersion;
    private string consolidatedVersion;

    public AboutViewModel(IUpdateManager updateManager)
    {
      string version;
      string deploymentVersion;
      string consolidatedversion;

      // The three versions are read once, here; the setters are private, so the values never
      // change afterwards.
      updateManager.GetApplicationVersions(out version, out deploymentVersion, out consolidatedversion);
      // No handler can be attached while the constructor runs, so these assignments raise no
      // events. Bindings read the values once the view model becomes a DataContext.
      this.Version = version;
      this.DeploymentVersion = deploymentVersion;
      this.ConsolidatedVersion = consolidatedversion;
    }

    /// <summary>
    /// Gets the application major version.
    /// </summary>
    public string Version
    {
      get { return version; }
      private set
      {
        // Notifies only on a real change, so assigning the same string again leaves bindings
        // untouched.
        if (version != value)
        {
          version = value;
          OnPropertyChanged("Version");
        }
      }
    }

    /// <summary>
    /// Gets the deployment version.
    /// </summary>
    public string DeploymentVersion
    {
      get { return deploymentVersion; }
      private set
      {
        if (deploymentVersion != value)
        {
          deploymentVersion = value;
          OnPropertyChanged("DeploymentVersion");
        }
      }
    }

    /// <summary>
    /// Gets the application consolidated version.
    /// </summary>
    public string ConsolidatedVersion
    {
      get { return consolidatedVersion; }
      private set
      {
        if (consolidatedVersion != value)
        {
          consolidatedVersion = value;
          OnPropertyChanged("ConsolidatedVersion");
        }
      }
    }

    #region Private

    #region Backing Properties

    /// <summary>
    /// Event which is triggered when a property value changes.
    /// </summary>
    public event PropertyChangedEventHandler PropertyChanged;
    #endregion

    #region Notification Methods

    /// <summary>
    /// Notify all interested parties that a value has changed.
    /// </summary>
    /// <param name="info">Info for the property value which has changed.</param>
    private void OnPropertyChanged(string info)
    {
      // Nobody may be subscribed; raising a null event would throw.
      if (PropertyChanged != null)
      {
        PropertyChanged(this, new PropertyChangedEventArgs(info));
      }
    }

    #endregion

    #endregion
  }
}
