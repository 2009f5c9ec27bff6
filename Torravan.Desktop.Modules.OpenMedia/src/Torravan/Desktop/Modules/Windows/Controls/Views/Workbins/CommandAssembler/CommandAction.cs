using System.ComponentModel;
using Torravan.Desktop.Modules.OpenMedia.View.WorkbinsView;

namespace Torravan.Desktop.Modules.Windows.Controls.Views.Workbins.CommandAssembler
{
  /// <summary>
  /// Action find the view command in command library to register and assembly to user interface
  /// </summary>
  public class CommandAction : ICommandAction, INotifyPropertyChanged
  {
    #region Properties
    /// <summary>
    /// Gets or sets the name of the group.
    /// </summary>
    /// <value>The name of the group.</value>
    public string GroupeName { get; set; }

    /// <summary>
    /// Gets or sets the command ID.
    /// </summary>
    /// <value>The command ID.</value>
    public string CommandID { get; set; }

    /// <summary>
    /// Gets or sets the command display.
    /// </summary>
    /// <value>The command display.</value>
    public string CommandDisplay { get; set; }

    /// <summary>
    /// Gets or sets the command MaxLength.
    /// </summary>
    /// <value>The command display MaxLength.</value>
    public int CommandFieldMaxLength { get; set; }

    #endregion

    #region Init Command Action

    /// <summary>
    /// Sets all four properties in one call without raising PropertyChanged, so values already
    /// bound are not refreshed.
    /// </summary>
    public void Init(string nameGroup, string commandId, string commandDisplay, int commandFieldMaxLength)
    {
      GroupeName = nameGroup;
      CommandID = commandId;
      CommandDisplay = commandDisplay;
      CommandFieldMaxLength = commandFieldMaxLength;
    }

    #endregion

    #region propertyChanged interface
	public event PropertyChangedEventHandler PropertyChanged;

	/// <summary>
	/// Does nothing when there are no subscribers. The property setters never call this, so it only
	/// fires when a subclass calls it.
	/// </summary>
	protected void OnPropertyChanged(string name)
	{
		if (PropertyChanged != null)
			PropertyChanged(this, new PropertyChangedEventArgs(name));
	}
	#endregion
  }
}
