/*
 * An adorner attached to the TextBlock it is given, which keeps that TextBlock so callers can read
 * it back through a read-only property.
 */
using System.Windows;
using System.Windows.Documents;
using System.Windows.Controls;

namespace Torravan.Desktop.Modules.Windows.Views.Interactions.CaseView.DispositionCodeView
{
  public class ColorHintAdorner : Adorner
	{
    /// <summary>
    /// Holds the same element that the base constructor adorns, so the TextBlock property returns
    /// the adorned element.
    /// </summary>
    TextBlock _txtRenderText;
    #region Constructors
    public ColorHintAdorner(TextBlock txtRenderText)
      : base(txtRenderText)
		{
      _txtRenderText = txtRenderText;
    }
		#endregion

    #region Properties/Methods/Events/etc

    /// <summary>
    /// Returns the current instance of the adornedcontrol
    /// </summary>
    public TextBlock TextBlock
    {
     get{ return (this._txtRenderText);}
    }

    #endregion
  }
}
