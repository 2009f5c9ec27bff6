using System;

namespace Torravan.Desktop.Modules.Windows.Common.DimSize
{
    public class ResizeEventArgs : EventArgs
    {
        // la largeur actuelle
        public double Width { get; set; }

        // La hauteur actuelle
        public double Height { get; set; }

        // false = minimize true = maximize
        public bool TypeOperator { get; set; }

        /// <summary>
        /// Holds the dictionary key of the last visible "ToolbarWorksheetRegion" panel, or null
        /// when there is none.
        /// </summary>
        public object Detail { get; set; } // Current value is Name of control

        /// <summary>
        /// Name of the Class receving original data
        /// </summary>
        public string NameClass { get; set; }
    }
}
