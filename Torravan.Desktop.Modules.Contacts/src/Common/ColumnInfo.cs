/*
 * Describes one column by its name and attribute display type, the type that MyAlignement maps to
 * an alignment.
 */
using System;

namespace Torravan.Desktop.Modules.Contacts.Common
{
    using Torravan.Desktop.Modules.Contacts.Attributes;
    public class ColumnInfo
    {
        #region PROPERTIES
        public string Name { get; set; }
        public AttributeDisplayType Type { get; set; }
        #endregion PROPERTIES
    }
}
