/*
 * Preview window that holds the FlowDocument to print as a settable property.
 */
using System.Windows.Documents;

namespace Torravan.Desktop.Modules.Windows.Views.Print
{
    public interface IPrintPreviewWindow
    {
        FlowDocument DocumentToPrint { get; set; }
    }
}
