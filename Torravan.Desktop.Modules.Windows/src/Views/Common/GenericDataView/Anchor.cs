/*
 * Holds what AnchorHelp.GetAnchor extracts from one HTML anchor: the href value in HRef and the
 * title or link text in Title.
 */
using System;

namespace Torravan.Desktop.Modules.Windows.Views.Common.GenericDataView
{
    class Anchor
    {
        public Uri URI 
        { 
            get; 
            set; 
        }
        public string Title 
        { 
            get; 
            set; 
        }
        public string HRef 
        { 
            get; 
            set; 
        }
    }
}
