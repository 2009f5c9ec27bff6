/*
 * Offers three ways to print a FlowDocument: with an explicit showPreview flag, without one, or
 * through PrintWithPreview.
 */
using System.Windows.Documents;

namespace Torravan.Desktop.Modules.Windows.Views.Print
{
    public interface IPrintManager
    {
        void Print(FlowDocument printableFlowDocument, bool showPreview);

        void Print(FlowDocument printableFlowDocument);

        void PrintWithPreview(FlowDocument printableFlowDocument);
    }
}
