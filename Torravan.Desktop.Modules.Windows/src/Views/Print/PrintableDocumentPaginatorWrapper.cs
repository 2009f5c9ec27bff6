using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace Torravan.Desktop.Modules.Windows.Views.Print
{
    /// <summary>
    /// Pages of a document laid out inside the margins of the paper, only those of the chosen
    /// ranges (all when none), each with its number at the bottom when asked, numberMargin above
    /// the edge.
    /// </summary>
    internal class PrintableDocumentPaginatorWrapper : DocumentPaginator
    {
        private readonly DocumentPaginator paginator;
        private readonly Size pageSize;
        private readonly Thickness margins, numberMargin;
        private readonly IList<PageRange> pagesRange;
        private readonly bool showPageNumber;

        public PrintableDocumentPaginatorWrapper(DocumentPaginator paginator, Size pageSize, Thickness margins, Thickness numberMargin, IList<PageRange> pagesRange, bool showPageNumber)
        {
            this.paginator = paginator;
            this.pageSize = pageSize;
            this.margins = margins;
            this.numberMargin = numberMargin;
            this.pagesRange = pagesRange;
            this.showPageNumber = showPageNumber;
            paginator.PageSize = new Size(pageSize.Width - margins.Left - margins.Right, pageSize.Height - margins.Top - margins.Bottom);
            paginator.ComputePageCountCompleted += (sender, e) => OnComputePageCountCompleted(e);
        }

        private IList<int> Pages
        {
            get
            {
                var all = Enumerable.Range(0, paginator.PageCount);
                return (pagesRange == null ? all : all.Where(i => pagesRange.Any(r => i + 1 >= r.PageFrom && i + 1 <= r.PageTo))).ToList();
            }
        }

        public override DocumentPage GetPage(int pageNumber)
        {
            int number = Pages[pageNumber];
            var page = paginator.GetPage(number);
            var visual = new ContainerVisual();
            var content = new ContainerVisual { Transform = new TranslateTransform(margins.Left, margins.Top) };
            content.Children.Add(page.Visual);
            visual.Children.Add(content);
            if (showPageNumber)
            {
                var text = new FormattedText((number + 1).ToString(CultureInfo.CurrentCulture), CultureInfo.CurrentCulture, FlowDirection.LeftToRight, new Typeface("Arial"), 10, Brushes.Black);
                var drawing = new DrawingVisual();
                using (var context = drawing.RenderOpen())
                    context.DrawText(text, new Point((pageSize.Width - text.Width) / 2, pageSize.Height - numberMargin.Bottom - text.Height));
                visual.Children.Add(drawing);
            }
            return new DocumentPage(visual, pageSize, new Rect(pageSize), new Rect(new Point(margins.Left, margins.Top), paginator.PageSize));
        }

        public override bool IsPageCountValid
        {
            get { return paginator.IsPageCountValid; }
        }

        public override int PageCount
        {
            get { return Pages.Count; }
        }

        public override Size PageSize
        {
            get { return pageSize; }
            set { }
        }

        public override IDocumentPaginatorSource Source
        {
            get { return paginator.Source; }
        }

        public override void ComputePageCountAsync(object userState)
        {
            paginator.ComputePageCountAsync(userState);
        }

        public override void CancelAsync(object userState)
        {
            paginator.CancelAsync(userState);
        }
    }
}
