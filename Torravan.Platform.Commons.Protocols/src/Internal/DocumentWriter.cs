using Torravan.Configuration;
using Torravan.Platform.Commons.Collections.Xml;

namespace Torravan.Platform.Commons.Protocols.Internal 
{
    /// <summary>
    /// Transforms complex object into text document.
    /// Supports list of filtered attributes.
    /// </summary>
    public static class DocumentWriter
    {
        public static string ToString(object @object){
            // Uses the shared key-value printer filters from the global customization.
            return XDocumentPrinter.ToString(@object, PsdkCustomization.DocumentPrinter.ShareKvPrinterFilters);
        }

    }
}
