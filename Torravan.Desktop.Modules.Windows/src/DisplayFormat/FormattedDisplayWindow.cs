using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Desktop.Infrastructure.ObjectFormat;

namespace Torravan.Desktop.Modules.Windows.DisplayFormat
{
    /// <summary>
    /// The title of a window, formatted from the objects it is given.
    /// </summary>
    internal class FormattedDisplayWindow : FormattedObject, IFormattedDisplayWindow
    {
        public FormattedDisplayWindow(IConfigManager configManager) : base(configManager)
        {
        }

        public override string Key
        {
            get { return "Window"; }
        }

        public string Title { get; set; }

        public string TitleKey { get; set; }
    }
}
