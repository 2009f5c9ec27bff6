/*
 * Turns a FlowDocument into an XpsDocument for a print queue and ticket, with settings for
 * margins, page numbers and a page range. GenerateDocument takes the queue and ticket, and
 * DocumentGenerated carries an XpsDocument. Document, PageCount and IsPageCountValid expose the
 * result. Dispose is declared directly rather than inherited from IDisposable, so a using
 * statement cannot take this interface type.
 */
using System.Collections.Generic;
using System.Printing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Xps.Packaging;
using Torravan.Desktop.Infrastructure;

namespace Torravan.Desktop.Modules.Windows.Views.Print
{
    public interface IPrintEngine
    {
        void GenerateDocument(PrintQueue printQueue, PrintTicket printTicket);

        void Dispose();

        FlowDocument DocumentToPrint { get; set; }

        Thickness Margins { get; set; }

        bool ShowPageNumber { get; set; }

        PageRangeSelection PageRangeSelection { get; set; }

        IList<PageRange> PagesRange { get; set; }

        XpsDocument Document { get; }

        bool IsPageCountValid { get; }

        int PageCount { get; }

        event System.EventHandler<EventArgs<XpsDocument>> DocumentGenerated;
    }
}
