/*
 * Holds the state behind IContactMergeWindowModel: the sub room and context that the merge window
 * copies in, and the merge mode that drives the window's title, published action and layout. Only
 * MergeModeSelection raises PropertyChanged.
 */
using Torravan.Desktop.Modules.Core.Model.Configuration;
using Torravan.Desktop.Modules.Windows.Event;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Unity;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Logging;
using System.ComponentModel;


namespace Torravan.Desktop.Modules.Contacts.ContactMerge
{
  public class ContactMergeWindowModel : IContactMergeWindowModel
  {


    #region Private attributes

    /// <summary>
    /// Starts at the enum's default value until a mode is assigned.
    /// </summary>
    private MergeMode mergeModeSelection;

    #endregion

    
    #region Constructor

    public ContactMergeWindowModel()
    {
      
    }

    #endregion
    #region ISubRoom implementation

    /// <summary>
    /// Get or set sub room name
    /// </summary>
    public string SubRoom { get; set; }

    #endregion

    #region IView implementation

    /// <summary>
    /// Gets or sets the context.
    /// </summary>
    /// <value>The context.</value>
    public object Context { get; set; }

    #endregion

    #region ISearchOptions interface implementation
    /// <summary>
    /// Get or set Merge option
    /// </summary>
      public MergeMode MergeModeSelection{
        get
      {
        return this.mergeModeSelection;
      }
      set
      {
        // Notifies only on a real change; for example, assigning Contact while already in Contact
        // mode raises nothing.
        if(value != this.mergeModeSelection)
        {
            this.mergeModeSelection = value;
            OnPropertyChanged("MergeModeSelection");
        }
    }
    }

    public event PropertyChangedEventHandler PropertyChanged;

    private void OnPropertyChanged(string propertyName)
    {
      if(PropertyChanged != null)
      {
        PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
      }
    }

    #endregion ISearchOptions interface implementation
  }

}
