/*
 * Prints a FlowDocument either directly, to a printer chosen in the system print dialog, or
 * through a print preview window opened by the view manager. Direct printing resolves a print
 * engine from the Unity container. It waits for the engine's DocumentGenerated event, then writes
 * the XPS output to the chosen queue with the chosen ticket.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Xps.Packaging;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Platform.Commons.Logging;
using Microsoft.Practices.Unity;

namespace Torravan.Desktop.Modules.Windows.Views.Print
{
	public class PrintManager : IPrintManager
	{
		private readonly ILogger log;
		private readonly IUnityContainer container;
		private readonly IViewManager viewManager;

		public PrintManager(ILogger log, IUnityContainer container, IViewManager viewManager)
		{
			this.container = container;
			this.viewManager = viewManager;
			this.log = log.CreateChildLogger("PrintManager");

			this.log.Debug("PrintManager()");
		}

		#region IPrintManager Members
		/// <summary>
		/// Picks preview or direct printing on the flag alone.
		/// </summary>
		public void Print(FlowDocument printableFlowDocument, bool showPreview)
		{
			if (showPreview)
			{
				PrintWithPreview(printableFlowDocument);
			}
			else
			{
				Print(printableFlowDocument);
			}
		}

		public void Print(FlowDocument printableFlowDocument)
		{
			log.Debug("Print()");

			PrintDialog printDialog = new PrintDialog();

			// Cancelling the dialog prints nothing.
			if (printDialog.ShowDialog() == true)
			{
				IPrintEngine instantPrint = container.Resolve<IPrintEngine>();
				instantPrint.DocumentToPrint = printableFlowDocument;
				// The handler is attached before GenerateDocument so that the completion event
				// cannot be missed.
				instantPrint.DocumentGenerated += (s, eventArgs) =>
				{
					try
					{
						// Runs once the engine has finished the XPS document, possibly after Print
						// has returned. Errors while writing are shown in a message box rather
						// than propagated.
						System.Windows.Xps.XpsDocumentWriter writer = System.Printing.PrintQueue.CreateXpsDocumentWriter(printDialog.PrintQueue);
						writer.Write(instantPrint.Document.GetFixedDocumentSequence(), printDialog.PrintTicket);
					}
					catch (Exception ex)
					{
						MessageBox.Show(ex.Message);
					}
				};

				try
				{
					// Errors thrown synchronously while generating are shown in a message box as
					// well.
					instantPrint.GenerateDocument(printDialog.PrintQueue, printDialog.PrintTicket);
				}
				catch (Exception ex)
				{
					MessageBox.Show(ex.Message);
				}
			}
		}

		public void PrintWithPreview(FlowDocument printableFlowDocument) {
			log.Debug("PrintWithPreview()");

			// A fresh GUID gives each preview its own view name, which is also handed to the view
			// through the context key.
			string viewName = Guid.NewGuid().ToString();
			var context = new Dictionary<string, object> { { "PrintPreviewWindowViewName", viewName } };
			// Initialize and show Print Preview window
			var printPreviewWindow = viewManager.InstantiateShell("RootPrintPreviewWindowRegion",
																	"PrintPreviewWindow",
																	viewName, context).View as IPrintPreviewWindow;
			var window = printPreviewWindow as Window;
			// The document is set and the window shown only when the created view is a Window;
			// otherwise nothing is displayed.
			if (window != null) {
				printPreviewWindow.DocumentToPrint = printableFlowDocument;
				window.Show();
			}
		}
	}
	#endregion
}
