/*
 * Event data for a minimum size change, holding the previous and the new WPF Size as public fields
 * that the constructor sets.
 */
using System;

namespace Torravan.Desktop.Modules.Contacts.Common
{
    using System.Windows;

    public class MinSizeChangedEventArgs: EventArgs
    {
        #region FIELDS
        public Size OldMinSize;
        public Size ActualMinSize; 
        #endregion FIELDS

        #region CONSTRUCTORS
        public MinSizeChangedEventArgs(Size oldMinSize, Size actualMinSize)
        {
            OldMinSize = oldMinSize;
            ActualMinSize = actualMinSize;
        } 
        #endregion CONSTRUCTORS
    }
}
