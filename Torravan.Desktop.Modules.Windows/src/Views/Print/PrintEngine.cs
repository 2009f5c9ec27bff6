/*
 * Turns a FlowDocument into an in-memory XPS document sized for a chosen printer, then raises
 * DocumentGenerated once the document is ready. GenerateDocument first discards any earlier
 * output. It then takes the page size from the printer capabilities, the print ticket or a
 * letter-size fallback. It hands the document's paginator, with that size, the margins, the page
 * range and the page-number flag, to PrintableDocumentPaginatorWrapper. Page counting and XPS
 * serialization can both run asynchronously, so the event may fire well after the call returns.
 * DisposeLastDocument cancels pending work and releases the stream, the XPS document and the
 * package registration.
 */
using System;
using System.Windows.Documents;
using System.Windows.Controls;
using Torravan.Platform.Commons.Logging;
using System.Windows;
using System.IO;
using System.Windows.Xps.Packaging;
using System.Windows.Xps.Serialization;
using System.Printing;
using System.IO.Packaging;
using System.Collections.Generic;

namespace Torravan.Desktop.Modules.Windows.Views.Print {
	/// <summary>
	/// Setters only store values and raise PropertyChanged; GenerateDocument reads them, so
	/// changing a setting afterwards does not rebuild the current output.
	/// </summary>
	public class PrintEngine : IPrintEngine, IDisposable, System.ComponentModel.INotifyPropertyChanged {
		public PrintEngine(ILogger log) {
			this.log = log.CreateChildLogger("PrintEngine");

			this.log.Debug("PrintEngine()");
		}

		/// <summary>
		/// Releases the last generated output, leaving Document null.
		/// </summary>
		public void Dispose() {
			DisposeLastDocument();
		}

		#region IPrintEngine Members

		public FlowDocument DocumentToPrint {
			get { return printableFlowDocument; }

			set {
				if (printableFlowDocument != value) {
					printableFlowDocument = value;
					OnPropertyChanged("DocumentToPrint");
				}
			}
		}

		public PageRangeSelection PageRangeSelection {
			get { return pageRangeSelection; }

			set {
				if (pageRangeSelection != value) {
					pageRangeSelection = value;
					OnPropertyChanged("PageRangeSelection");
				}
			}
		}

		public IList<PageRange> PagesRange {
			get { return pagesRange; }

			set {
				if (pagesRange != value) {
					pagesRange = value;
					OnPropertyChanged("PagesRange");
				}
			}
		}

		public Thickness Margins {
			get { return margins; }

			set {
				if (margins != value) {
					margins = value;
					OnPropertyChanged("Margins");
				}
			}
		}

		public bool ShowPageNumber {
			get { return showPageNumber; }

			set {
				if (showPageNumber != value) {
					showPageNumber = value;
					OnPropertyChanged("ShowPageNumber");
				}
			}
		}

		/// <summary>
		/// False before any generation and after DisposeLastDocument, because the paginator is
		/// cleared there.
		/// </summary>
		public bool IsPageCountValid {
			get {
				if (documentPaginator == null) {
					return false;
				}

				return documentPaginator.IsPageCountValid;
			}
		}

		/// <summary>
		/// Returns 0 until GenerateDocument has built a paginator; after that it returns the
		/// wrapper's own count.
		/// </summary>
		public int PageCount {
			get {
				if (documentPaginator == null) {
					return 0;
				}

				return documentPaginator.PageCount;
			}
		}

		public XpsDocument Document {
			get { return xpsDocument; }
		}

		public event EventHandler<Desktop.Infrastructure.EventArgs<XpsDocument>> DocumentGenerated;

		public void GenerateDocument(PrintQueue printQueue, PrintTicket printTicket) {
			log.Debug("GenerateDocument()");

			// Runs before the argument checks, so a call with a null queue, ticket or document
			// still discards the previous output and leaves Document null.
			DisposeLastDocument();

			// DocumentGenerated is not raised on this early return.
			if (printQueue == null || printTicket == null || printableFlowDocument == null) {
				return;
			}

			#region Get properly sized page to render into

			PrintCapabilities printCapabilities = null;
			// A failure here is only logged; the ticket or the letter-size fallback below then
			// supplies the size.
			try {
				printCapabilities = printQueue.GetPrintCapabilities();
			} catch (Exception ex) {
				log.Error("Exception in printQueue.GetPrintCapabilities()", ex);
			}

			double pageSizeWidth;
			double pageSizeHeight;

			// Get the bounds of the printable area in terms of physical page.
			if ((printCapabilities != null) && (printCapabilities.OrientedPageMediaWidth != null) && (printCapabilities.OrientedPageMediaHeight != null)) {
				pageSizeWidth = printCapabilities.OrientedPageMediaWidth.Value;
				pageSizeHeight = printCapabilities.OrientedPageMediaHeight.Value;
			} else if ((printTicket.PageMediaSize != null) && (printTicket.PageMediaSize.Width != null) && (printTicket.PageMediaSize.Height != null)) {
				// Fall back to ticket, but may need to swap width/height depending
				// on if printTicket is respecting orientation.
				pageSizeWidth = printTicket.PageMediaSize.Width.Value;
				pageSizeHeight = printTicket.PageMediaSize.Height.Value;
			} else {
				// Fall back to 8.5x11in @ 96dpi.
				pageSizeWidth = 816;//8.5 * 96;
				pageSizeHeight = 1056;//11 * 96;				
			}

			// Makes the size agree with the ticket's orientation: a Portrait ticket with 1056 by
			// 816 becomes 816 by 1056, and a Landscape ticket with 816 by 1056 becomes 1056 by
			// 816. With no orientation set, the size is kept as found.
			if (printTicket.PageOrientation != null) {
				if (((printTicket.PageOrientation == PageOrientation.Portrait) || (printTicket.PageOrientation == PageOrientation.ReversePortrait)) && (pageSizeWidth > pageSizeHeight)) {
					double tmp = pageSizeWidth;
					pageSizeWidth = pageSizeHeight;
					pageSizeHeight = tmp;
				} else if (((printTicket.PageOrientation == PageOrientation.Landscape) || (printTicket.PageOrientation == PageOrientation.ReverseLandscape)) && (pageSizeWidth < pageSizeHeight)) {
					double tmp = pageSizeWidth;
					pageSizeWidth = pageSizeHeight;
					pageSizeHeight = tmp;
				}
			}

			Thickness margins = Margins;
			// Scales Margins by 96 units per inch, the same unit as the fallback page size, so the
			// default 0.5 becomes 48 on each side.
			Thickness marginTickness = new Thickness(margins.Left * 96, margins.Top * 96, margins.Right * 96, margins.Bottom * 96);

			// A fixed 0.2 times 96, that is 19.2 on every side, is passed to the wrapper alongside
			// the user margins.
			Thickness theNewMarginTickness = new Thickness(0.2 * 96);

			// Clears the document's own padding and sets an infinite column width, which yields
			// one column per page; both changes are made on the caller's FlowDocument itself.
			printableFlowDocument.PagePadding = new Thickness(0);

			printableFlowDocument.ColumnWidth = double.PositiveInfinity;

			// A page list is passed only for UserPages; any other selection passes null.
			IList<PageRange> pagesRange = null;

			if (pageRangeSelection == PageRangeSelection.UserPages) {
				pagesRange = PagesRange;
			}

			documentPaginator = new PrintableDocumentPaginatorWrapper(((IDocumentPaginatorSource)printableFlowDocument).DocumentPaginator, new Size(pageSizeWidth, pageSizeHeight), marginTickness, theNewMarginTickness, pagesRange, ShowPageNumber);


			#endregion

			// While the count is not yet known, generation continues in
			// documentPaginator_ComputePageCountCompleted. The flag records that this handler is
			// attached, so DisposeLastDocument can cancel the counting and detach it.
			if (!documentPaginator.IsPageCountValid) {
				documentPaginatorComputePageCountCompletedHandler = true;
				documentPaginator.ComputePageCountCompleted += new System.ComponentModel.AsyncCompletedEventHandler(documentPaginator_ComputePageCountCompleted);
				documentPaginator.ComputePageCountAsync();
				return;
			}

			documentPaginatorComputePageCountCompletedHandler = false;
			CreateDocument(documentPaginator);
		}

		/// <summary>
		/// Passes the current XPS document, the same object Document returns.
		/// </summary>
		protected void OnDocumentGenerated() {
			if (DocumentGenerated != null) {
				DocumentGenerated(this, new Desktop.Infrastructure.EventArgs<XpsDocument>(xpsDocument));
			}
		}

		#endregion

		/// <summary>
		/// The null check skips creation when DisposeLastDocument has cleared the paginator before
		/// this callback ran.
		/// </summary>
		private void documentPaginator_ComputePageCountCompleted(object sender, System.ComponentModel.AsyncCompletedEventArgs e) {
			log.Debug("documentPaginator_ComputePageCountCompleted()");

			if (documentPaginator != null) {
				CreateDocument(documentPaginator);
			}
		}

		/// <summary>
		/// Reached only when the page count is valid, either directly from GenerateDocument or from
		/// the counting completion handler.
		/// </summary>
		private void CreateDocument(DocumentPaginator documentPaginator) {
			log.Debug("CreateDocument()");

			memoryStream = new MemoryStream();
			var package = Package.Open(memoryStream, FileMode.Create, FileAccess.ReadWrite);
			// The package exists only in memory. Registering it in PackageStore under a new
			// GUID-based pack URI lets the XpsDocument refer to it by that URI, and
			// DisposeLastDocument removes the registration again.
			packageUri = new Uri("pack://" + Guid.NewGuid().ToString() + ".xps");
			PackageStore.AddPackage(packageUri, package);

			xpsDocument = new XpsDocument(package, CompressionOption.NotCompressed, packageUri.AbsoluteUri);
			xpsSerializationManager = new XpsSerializationManagerAsync(new XpsPackagingPolicy(xpsDocument), false);
			xpsSerializationManager.XpsSerializationCompleted += new XpsSerializationCompletedEventHandler(xpsSerializationManager_XpsSerializationCompleted);
			// SaveAsXaml runs asynchronously; DocumentGenerated is raised from the completion
			// handler.
			xpsSerializationManager.SaveAsXaml(documentPaginator);
		}

		/// <summary>
		/// Raises DocumentGenerated whatever the completion arguments report.
		/// </summary>
		private void xpsSerializationManager_XpsSerializationCompleted(object sender, XpsSerializationCompletedEventArgs e) {
			log.Debug("xpsSerializationManager_XpsSerializationCompleted()");
			OnDocumentGenerated();
		}

		/// <summary>
		/// Pending serialization and page counting are cancelled and their handlers detached before
		/// the document and stream they write into are closed, so neither callback reaches released
		/// objects.
		/// </summary>
		private void DisposeLastDocument() {
			log.Debug("DisposeLastDocument");

			if (xpsSerializationManager != null) {
				log.Debug("DisposeLastDocument xpsSerializationManager.CancelAsync()");

				xpsSerializationManager.CancelAsync();
				xpsSerializationManager.XpsSerializationCompleted -= new XpsSerializationCompletedEventHandler(xpsSerializationManager_XpsSerializationCompleted);
				xpsSerializationManager = null;
			}

			if (documentPaginator != null) {
				if (documentPaginatorComputePageCountCompletedHandler) {
					log.Debug("DisposeLastDocument documentPaginator.CancelAsync(null)");
					documentPaginator.CancelAsync(null);
					documentPaginator.ComputePageCountCompleted -= new System.ComponentModel.AsyncCompletedEventHandler(documentPaginator_ComputePageCountCompleted);
					documentPaginatorComputePageCountCompletedHandler = false;
				}
				documentPaginator = null;
			}

			if (xpsDocument != null) {
				log.Debug("xpsDocument.Close()");

				xpsDocument.Close();
				xpsDocument = null;
			}

			if (memoryStream != null) {
				log.Debug("memoryStream.Close()");

				memoryStream.Close();
				memoryStream.Dispose();
				memoryStream = null;
			}

			// The package is removed from PackageStore only if one is still registered under the
			// last URI.
			if (packageUri != null) {
				Package package = PackageStore.GetPackage(packageUri);
				if (package != null) {
					PackageStore.RemovePackage(packageUri);
				}
			}
		}

		#region INotifyPropertyChanged Members

		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

		protected void OnPropertyChanged(string propertyName) {
			if (PropertyChanged != null) {
				PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
			}
		}

		#endregion

		private readonly ILogger log;
		private FlowDocument printableFlowDocument;
		private PageRangeSelection pageRangeSelection;
		private IList<PageRange> pagesRange;

		/// <summary>
		/// Default margins of 0.5 on each side; GenerateDocument multiplies them by 96.
		/// </summary>
		private Thickness margins = new Thickness(0.5);
		private bool showPageNumber = true;

		/// <summary>
		/// True only while documentPaginator_ComputePageCountCompleted is attached to
		/// documentPaginator.
		/// </summary>
		private bool documentPaginatorComputePageCountCompletedHandler = false;

		private DocumentPaginator documentPaginator;
		private XpsSerializationManagerAsync xpsSerializationManager;
		private MemoryStream memoryStream;
		private XpsDocument xpsDocument;
		private Uri packageUri;
	}
}
