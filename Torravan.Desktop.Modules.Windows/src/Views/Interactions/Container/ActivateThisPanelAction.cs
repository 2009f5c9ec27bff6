/*
 * Holds two settable flags, HidePopup and Dim, as plain data.
 */
namespace Torravan.Desktop.Modules.Windows.Views.Interactions.Container
{
	internal class ActivateThisPanelAction
	{
	    public bool HidePopup { get; set; }
		public bool Dim { get; set; }
	}
}
