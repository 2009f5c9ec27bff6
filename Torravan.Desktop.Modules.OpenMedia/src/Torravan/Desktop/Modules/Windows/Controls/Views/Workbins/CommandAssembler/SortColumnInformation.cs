using System.ComponentModel;

namespace Torravan.Desktop.Modules.Windows.Controls.Views.Workbins.CommandAssembler
{
  /// <summary>
  /// A class to help record sort column for persist 
  /// other internal usage
  /// </summary>
  internal class SortColumnInformation
  {
    /// <summary>
    /// Binding property name of the sorted column; null until assigned.
    /// </summary>
    private string _sortedProperty; // Sort column name, binding property
    /// <summary>
    /// Defaults to Ascending, the zero value of ListSortDirection.
    /// </summary>
    private ListSortDirection _direction; // Sort Direction

    /// <summary>
    /// Sorted Property Column
    /// </summary>
    /// <value>The name of the property.</value>
    public string SortedProperty 
    {
      get { return _sortedProperty;}
      set { _sortedProperty = value;}
    }

    /// <summary>
    /// Sorted direction
    /// </summary>
    /// <value>The direction.</value>
    public ListSortDirection Direction
    {
      get { return _direction; }
      set { _direction = value;}
    }
  }
}
