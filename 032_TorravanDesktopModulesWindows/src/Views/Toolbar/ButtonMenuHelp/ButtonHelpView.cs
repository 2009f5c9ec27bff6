using System.Windows.Controls;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Modules.Windows.Views.Common.Help;

namespace Torravan.Desktop.Modules.Windows.Views.Toolbar.ButtonMenuHelp
{
    public interface IButtonHelpView : IView
    {
    }

    /// <summary>
    /// Help button of the main toolbar.
    /// </summary>
    public class ButtonHelpView : Button, IButtonHelpView
    {
        public ButtonHelpView(IHelpController helpController)
        {
            Content = "?";
            Command = helpController.ShowHelpCommand;
        }

        public object Context { get; set; }

        public void Create()
        {
        }

        public void Destroy()
        {
        }
    }
}
