using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Torravan.Desktop.Modules.Windows.Views.Common.AttachmentView;

namespace Torravan.Desktop.Modules.Windows.Views.Common.Editor
{
    /// <summary>
    /// The text area of the Editor: a rich text box that reads and writes its document as text,
    /// XAML, RTF or simple HTML (paragraphs, line breaks, bold, italic, underline, tables, lists and
    /// images), edits tables and holds the images embedded in the content by their content id.
    /// </summary>
    public class EditorBox : RichTextBox, IDisposable
    {
        private IDictionary<string, IAttachmentGraphic> embeddedImages = new Dictionary<string, IAttachmentGraphic>();
        private bool isReadOnlyWithNavigation;

        public event ScrollChangedEventHandler ScrollChanged
        {
            add { AddHandler(ScrollViewer.ScrollChangedEvent, value); }
            remove { RemoveHandler(ScrollViewer.ScrollChangedEvent, value); }
        }

        public EditorType Format { get; set; }
        public bool OneLineOnly { get { return !AcceptsReturn; } set { AcceptsReturn = !value; } }
        public bool UseAutoResize { get; set; }
        public bool ShowImages { get; set; }
        public bool IsAdvancedEmojiRender { get; set; }
        public bool CanAddEmbeddedImage { get; set; }
        public IWebProxy Proxy { get; set; }

        /// <summary>
        /// Read only, but the caret still moves through the text.
        /// </summary>
        public bool IsReadOnlyWithNavigation
        {
            get { return isReadOnlyWithNavigation; }
            set { isReadOnlyWithNavigation = IsReadOnly = IsReadOnlyCaretVisible = value; }
        }

        public FontFamily DefaultFontFamily { get { return Document.FontFamily; } set { Document.FontFamily = value; } }
        public double DefaultFontSize { get { return Document.FontSize; } set { Document.FontSize = value; } }
        public Brush DefaultFontColor { get { return Document.Foreground; } set { Document.Foreground = value; } }

        #region Text, XAML, RTF, HTML

        public string GetText() { return GetText(false); }

        public string GetText(bool skipLastEndOfLine)
        {
            string text = new TextRange(Document.ContentStart, Document.ContentEnd).Text;
            return skipLastEndOfLine && text.EndsWith("\r\n") ? text.Substring(0, text.Length - 2) : text;
        }

        public void SetText(string text)
        {
            Document.Blocks.Clear();
            Document.Blocks.Add(new Paragraph(new Run(text ?? "")));
        }

        public string GetXAML() { return Save(DataFormats.Xaml); }
        public void SetXAML(string xaml) { Load(new TextRange(Document.ContentStart, Document.ContentEnd), xaml, DataFormats.Xaml); }
        public string GetRTF() { return Save(DataFormats.Rtf); }

        public string GetHTML(bool useFastSerialization)
        {
            var html = new StringBuilder("<html><body>");
            foreach (Block block in Document.Blocks) AppendBlock(html, block);
            return html.Append("</body></html>").ToString();
        }

        public void SetHTML(string html)
        {
            Document.Blocks.Clear();
            foreach (Block block in ParseHtml(html).ToList()) Document.Blocks.Add(block);
        }

        public void InsertText(string text) { InsertText(text, false); }
        public void InsertText(string text, bool insertBeforeCursor) { InsertText(text, insertBeforeCursor, null); }

        /// <summary>
        /// cssStyle: "name:value;" pairs of font-family, font-size, color, font-weight,
        /// font-style and text-decoration. Text inserted before the cursor leaves the cursor
        /// after it.
        /// </summary>
        public void InsertText(string text, bool insertBeforeCursor, string cssStyle)
        {
            var run = new Run(text, CaretPosition.GetInsertionPosition(LogicalDirection.Forward));
            foreach (Match m in Regex.Matches(cssStyle ?? "", @"([\w-]+)\s*:\s*([^;]+)"))
            {
                string value = m.Groups[2].Value.Trim();
                switch (m.Groups[1].Value.ToLowerInvariant())
                {
                    case "font-family": run.FontFamily = new FontFamily(value); break;
                    case "font-size": double size; if (double.TryParse(value.Replace("px", ""), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out size)) run.FontSize = size; break;
                    case "color": run.Foreground = (Brush)new BrushConverter().ConvertFromInvariantString(value); break;
                    case "font-weight": if (value == "bold") run.FontWeight = FontWeights.Bold; break;
                    case "font-style": if (value == "italic") run.FontStyle = FontStyles.Italic; break;
                    case "text-decoration": if (value == "underline") run.TextDecorations = TextDecorations.Underline; break;
                }
            }
            CaretPosition = insertBeforeCursor ? run.ElementEnd : run.ElementStart;
        }

        public void InsertHTML(string html) { InsertHTML(html, false); }

        public void InsertHTML(string html, bool insertBeforeCursor)
        {
            var content = new FlowDocument();
            foreach (Block block in ParseHtml(html).ToList()) content.Blocks.Add(block);
            var caret = CaretPosition.GetInsertionPosition(LogicalDirection.Forward);
            int offset = Document.ContentStart.GetOffsetToPosition(caret);
            var range = new TextRange(caret, caret);
            Load(range, Save(content, DataFormats.Xaml), DataFormats.Xaml);
            CaretPosition = insertBeforeCursor ? range.End : Document.ContentStart.GetPositionAtOffset(offset) ?? range.Start;
        }

        private string Save(string format) { return Save(Document, format); }

        private static string Save(FlowDocument document, string format)
        {
            using (var stream = new MemoryStream())
            {
                new TextRange(document.ContentStart, document.ContentEnd).Save(stream, format);
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        private static void Load(TextRange range, string content, string format)
        {
            using (var stream = new MemoryStream(Encoding.UTF8.GetBytes(content ?? "")))
                range.Load(stream, format);
        }

        private static void AppendBlock(StringBuilder html, Block block)
        {
            if (block is Paragraph)
            {
                html.Append("<p>");
                AppendInlines(html, ((Paragraph)block).Inlines);
                html.Append("</p>");
            }
            else if (block is Table)
            {
                html.Append("<table border=\"1\">");
                foreach (TableRow row in ((Table)block).RowGroups.SelectMany(g => g.Rows))
                {
                    html.Append("<tr>");
                    foreach (TableCell cell in row.Cells)
                    {
                        html.Append("<td>");
                        foreach (Block b in cell.Blocks) AppendBlock(html, b);
                        html.Append("</td>");
                    }
                    html.Append("</tr>");
                }
                html.Append("</table>");
            }
            else if (block is List)
            {
                html.Append("<ul>");
                foreach (ListItem item in ((List)block).ListItems)
                {
                    html.Append("<li>");
                    foreach (Block b in item.Blocks) AppendBlock(html, b);
                    html.Append("</li>");
                }
                html.Append("</ul>");
            }
            else if (block is Section)
            {
                foreach (Block b in ((Section)block).Blocks) AppendBlock(html, b);
            }
        }

        private static void AppendInlines(StringBuilder html, InlineCollection inlines)
        {
            foreach (Inline inline in inlines)
            {
                string close = "";
                if (inline.FontWeight == FontWeights.Bold && !(inline.Parent is TextElement && ((TextElement)inline.Parent).FontWeight == FontWeights.Bold)) { html.Append("<b>"); close = "</b>" + close; }
                if (inline.FontStyle == FontStyles.Italic && !(inline.Parent is TextElement && ((TextElement)inline.Parent).FontStyle == FontStyles.Italic)) { html.Append("<i>"); close = "</i>" + close; }
                if (inline is Underline) { html.Append("<u>"); close = "</u>" + close; }
                if (inline is Run) html.Append(WebUtility.HtmlEncode(((Run)inline).Text));
                else if (inline is LineBreak) html.Append("<br/>");
                else if (inline is Span) AppendInlines(html, ((Span)inline).Inlines);
                else if (inline is InlineUIContainer && ((InlineUIContainer)inline).Child is Image)
                    html.Append("<img src=\"").Append(WebUtility.HtmlEncode(Convert.ToString(((Image)((InlineUIContainer)inline).Child).Tag))).Append("\"/>");
                html.Append(close);
            }
        }

        /// <summary>
        /// Reads the HTML tags this box writes; other tags are skipped and their text kept.
        /// </summary>
        private IEnumerable<Block> ParseHtml(string html)
        {
            var blocks = new Stack<BlockCollection>();
            var root = new Section();
            blocks.Push(root.Blocks);
            Paragraph paragraph = null;
            var tables = new Stack<Table>();
            int bold = 0, italic = 0, underline = 0;
            foreach (Match m in Regex.Matches(html ?? "", @"<(/?)(\w+)([^>]*)>|([^<]+)"))
            {
                if (m.Groups[4].Success)
                {
                    string text = Regex.Replace(WebUtility.HtmlDecode(m.Groups[4].Value), @"\s+", " ");
                    if (text.Trim().Length == 0 && paragraph == null) continue;
                    if (paragraph == null) blocks.Peek().Add(paragraph = new Paragraph());
                    var run = new Run(text);
                    if (bold > 0) run.FontWeight = FontWeights.Bold;
                    if (italic > 0) run.FontStyle = FontStyles.Italic;
                    if (underline > 0) run.TextDecorations = TextDecorations.Underline;
                    paragraph.Inlines.Add(run);
                    continue;
                }
                bool end = m.Groups[1].Value == "/";
                int step = end ? -1 : 1;
                switch (m.Groups[2].Value.ToLowerInvariant())
                {
                    case "p": case "div": case "h1": case "h2": case "h3": paragraph = null; break;
                    case "br":
                        if (paragraph == null) blocks.Peek().Add(paragraph = new Paragraph());
                        paragraph.Inlines.Add(new LineBreak());
                        break;
                    case "b": case "strong": bold += step; break;
                    case "i": case "em": italic += step; break;
                    case "u": underline += step; break;
                    case "img":
                        var src = Regex.Match(m.Groups[3].Value, "src\\s*=\\s*[\"']([^\"']*)").Groups[1].Value;
                        if (!ShowImages || src.Length == 0) break;
                        if (paragraph == null) blocks.Peek().Add(paragraph = new Paragraph());
                        paragraph.Inlines.Add(new InlineUIContainer(new Image { Tag = WebUtility.HtmlDecode(src), Stretch = Stretch.None }));
                        break;
                    case "table":
                        paragraph = null;
                        if (end) { if (tables.Count > 0) tables.Pop(); break; }
                        var table = new Table { BorderBrush = Brushes.Gray, BorderThickness = new Thickness(1) };
                        table.RowGroups.Add(new TableRowGroup());
                        blocks.Peek().Add(table);
                        tables.Push(table);
                        break;
                    case "tr":
                        if (!end && tables.Count > 0) tables.Peek().RowGroups[0].Rows.Add(new TableRow());
                        break;
                    case "td": case "th": case "li":
                        paragraph = null;
                        if (end) { if (blocks.Count > 1) blocks.Pop(); break; }
                        if (m.Groups[2].Value.ToLowerInvariant() == "li")
                        {
                            var list = blocks.Peek().LastBlock as List ?? new List();
                            if (list.Parent == null) blocks.Peek().Add(list);
                            var item = new ListItem();
                            list.ListItems.Add(item);
                            blocks.Push(item.Blocks);
                        }
                        else if (tables.Count > 0 && tables.Peek().RowGroups[0].Rows.Count > 0)
                        {
                            var cell = new TableCell { BorderBrush = Brushes.Gray, BorderThickness = new Thickness(1) };
                            tables.Peek().RowGroups[0].Rows.Last().Cells.Add(cell);
                            blocks.Push(cell.Blocks);
                        }
                        break;
                }
            }
            foreach (var table in root.Blocks.OfType<Table>())
                while (table.Columns.Count < table.RowGroups[0].Rows.Select(r => r.Cells.Count).DefaultIfEmpty().Max())
                    table.Columns.Add(new TableColumn());
            return root.Blocks;
        }

        /// <summary>
        /// Replaces the faces of Arial Narrow (such as "Arial Narrow Bold") with the family itself,
        /// in the element and all it holds.
        /// </summary>
        public void CorrectFontFamily(DependencyObject element)
        {
            var textElement = element as TextElement;
            if (textElement != null && textElement.FontFamily.Source.StartsWith("Arial Narrow", StringComparison.InvariantCultureIgnoreCase)
                && textElement.FontFamily.Source != "Arial Narrow")
            {
                textElement.FontFamily = new FontFamily("Arial Narrow");
            }
            foreach (var child in LogicalTreeHelper.GetChildren(element).OfType<DependencyObject>()) CorrectFontFamily(child);
        }

        #endregion

        #region Tables

        public TableCell GetFirstSelectedCell() { return FindParent<TableCell>(Selection.Start.Parent); }

        public Table GetSelectedTable() { return FindParent<Table>(Selection.Start.Parent); }

        public bool IsSelectionInTableContext() { return GetFirstSelectedCell() != null; }

        public int GetColumnsCount()
        {
            var table = GetSelectedTable();
            return table == null ? 0 : Math.Max(table.Columns.Count, table.RowGroups.SelectMany(g => g.Rows).Select(r => r.Cells.Count).DefaultIfEmpty().Max());
        }

        public int GetFirstSelectedColumn() { return ColumnOf(GetFirstSelectedCell()); }

        public int GetLastSelectedColumn() { return ColumnOf(FindParent<TableCell>(Selection.End.Parent)); }

        public void InsertRows(bool above)
        {
            var cell = GetFirstSelectedCell();
            if (cell == null) return;
            var row = (TableRow)cell.Parent;
            var rows = ((TableRowGroup)row.Parent).Rows;
            var newRow = new TableRow();
            foreach (TableCell c in row.Cells) newRow.Cells.Add(new TableCell(new Paragraph()) { BorderBrush = c.BorderBrush, BorderThickness = c.BorderThickness });
            rows.Insert(rows.IndexOf(row) + (above ? 0 : 1), newRow);
        }

        public void RemoveRows()
        {
            var first = GetFirstSelectedCell();
            var last = FindParent<TableCell>(Selection.End.Parent);
            if (first == null) return;
            var rows = ((TableRowGroup)((TableRow)first.Parent).Parent).Rows;
            int from = rows.IndexOf((TableRow)first.Parent), to = last == null ? from : Math.Max(from, rows.IndexOf((TableRow)last.Parent));
            for (int i = to; i >= from; i--) rows.RemoveAt(i);
        }

        public void InsertColumns(bool left)
        {
            var table = GetSelectedTable();
            int column = GetFirstSelectedColumn() + (left ? 0 : 1);
            if (table == null) return;
            foreach (TableRow row in table.RowGroups.SelectMany(g => g.Rows))
            {
                var like = row.Cells.Count > 0 ? row.Cells[0] : new TableCell();
                row.Cells.Insert(Math.Min(column, row.Cells.Count), new TableCell(new Paragraph()) { BorderBrush = like.BorderBrush, BorderThickness = like.BorderThickness });
            }
            table.Columns.Insert(Math.Min(column, table.Columns.Count), new TableColumn());
        }

        public void RemoveColumns()
        {
            var table = GetSelectedTable();
            int from = GetFirstSelectedColumn(), to = Math.Max(from, GetLastSelectedColumn());
            if (table == null || from < 0) return;
            foreach (TableRow row in table.RowGroups.SelectMany(g => g.Rows))
                for (int i = Math.Min(to, row.Cells.Count - 1); i >= from; i--) row.Cells.RemoveAt(i);
            for (int i = Math.Min(to, table.Columns.Count - 1); i >= from; i--) table.Columns.RemoveAt(i);
        }

        public void removeTable(Table table)
        {
            var blocks = BlocksOf(table.Parent);
            if (blocks != null) blocks.Remove(table);
        }

        public void addTable(DependencyObject parent, Block previousBlock, Table table)
        {
            var blocks = BlocksOf(parent);
            if (blocks == null) return;
            if (previousBlock != null) blocks.InsertAfter(previousBlock, table);
            else if (blocks.FirstBlock != null) blocks.InsertBefore(blocks.FirstBlock, table);
            else blocks.Add(table);
        }

        private static int ColumnOf(TableCell cell)
        {
            return cell == null ? -1 : ((TableRow)cell.Parent).Cells.IndexOf(cell);
        }

        private static BlockCollection BlocksOf(DependencyObject parent)
        {
            if (parent is FlowDocument) return ((FlowDocument)parent).Blocks;
            if (parent is Section) return ((Section)parent).Blocks;
            if (parent is TableCell) return ((TableCell)parent).Blocks;
            if (parent is ListItem) return ((ListItem)parent).Blocks;
            return null;
        }

        private static T FindParent<T>(DependencyObject element) where T : DependencyObject
        {
            while (element != null && !(element is T))
                element = element is FrameworkContentElement ? ((FrameworkContentElement)element).Parent : null;
            return element as T;
        }

        #endregion

        #region Images

        public Image GetSelectedImage()
        {
            var container = Selection.Start.GetAdjacentElement(LogicalDirection.Forward) as InlineUIContainer
                ?? Selection.Start.GetAdjacentElement(LogicalDirection.Backward) as InlineUIContainer;
            return container == null ? null : container.Child as Image;
        }

        public void SaveImage(Image image)
        {
            var source = image == null ? null : image.Source as BitmapSource;
            if (source == null) return;
            var dialog = new Microsoft.Win32.SaveFileDialog { Filter = "PNG|*.png", FileName = "image.png" };
            if (dialog.ShowDialog() != true) return;
            var encoder = new PngBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(source));
            using (var stream = File.Create(dialog.FileName)) encoder.Save(stream);
        }

        public void InsertEmbeddedImage()
        {
            if (!CanAddEmbeddedImage) return;
            var dialog = new Microsoft.Win32.OpenFileDialog { Filter = "Images|*.png;*.jpg;*.jpeg;*.gif;*.bmp" };
            if (dialog.ShowDialog() != true) return;
            var image = new Image { Source = new BitmapImage(new Uri(dialog.FileName)), Tag = new Uri(dialog.FileName).AbsoluteUri, Stretch = Stretch.None };
            new InlineUIContainer(image, CaretPosition.GetInsertionPosition(LogicalDirection.Forward));
        }

        public void AddEmbeddedImageContent(string imageContentId, IAttachmentGraphic attachmentGraphic)
        {
            embeddedImages[imageContentId] = attachmentGraphic;
        }

        public IDictionary<string, IAttachmentGraphic> GetEmbeddedImages() { return embeddedImages; }

        public void SetEmbeddedImages(IDictionary<string, IAttachmentGraphic> images)
        {
            embeddedImages = images ?? new Dictionary<string, IAttachmentGraphic>();
        }

        /// <summary>
        /// Gives each image of the document its picture: "cid:" sources from the embedded images'
        /// content, other addresses downloaded through the proxy.
        /// </summary>
        public void LoadImages()
        {
            foreach (var image in Document.Blocks.SelectMany(Descendants).OfType<InlineUIContainer>().Select(c => c.Child).OfType<Image>().ToList())
            {
                string src = Convert.ToString(image.Tag);
                IAttachmentGraphic graphic;
                try
                {
                    byte[] content = src.StartsWith("cid:", StringComparison.OrdinalIgnoreCase)
                        ? (embeddedImages.TryGetValue(src.Substring(4), out graphic) ? graphic.AttachmentContent : null)
                        : new WebClient { Proxy = Proxy }.DownloadData(src);
                    if (content == null) continue;
                    var bitmap = new BitmapImage();
                    bitmap.BeginInit();
                    bitmap.CacheOption = BitmapCacheOption.OnLoad;
                    bitmap.StreamSource = new MemoryStream(content);
                    bitmap.EndInit();
                    image.Source = bitmap;
                }
                catch (Exception)
                {
                    // An image that cannot be had stays empty.
                }
            }
        }

        private static IEnumerable<DependencyObject> Descendants(DependencyObject element)
        {
            yield return element;
            foreach (var child in LogicalTreeHelper.GetChildren(element).OfType<DependencyObject>().SelectMany(Descendants))
                yield return child;
        }

        #endregion

        public void Dispose()
        {
            embeddedImages = new Dictionary<string, IAttachmentGraphic>();
            Document.Blocks.Clear();
        }
    }
}
