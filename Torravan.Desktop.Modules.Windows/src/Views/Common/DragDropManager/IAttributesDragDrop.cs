using System.ComponentModel;
using System.Windows;

namespace Torravan.Desktop.Modules.Windows.Views.Common.DragDropManager
{
    /// <summary>
    /// Drag and drop settings of a view; property change notification lets bindings follow updates.
    /// </summary>
    public interface IAttributesDragDrop: INotifyPropertyChanged
    {
        /// <summary>
        /// The type of drag&amp;drop that is allowed ex: move, copy
        /// </summary>
        DragDropEffects AllowDrag { get; set; }

        /// <summary>
        /// The type of drag&amp;drop that is allowed ex: move, copy
        /// </summary>
        DragDropEffects AllowDrop { get; set; }

        /// <summary>
        /// A read only target takes no drops.
        /// </summary>
        bool ReadOnly { get; set; }
        /// <summary>
        /// Folder where dragged content is written out.
        /// </summary>
        string TempFolder { get; set; }
    }

    /// <summary>
    /// Stage of a drag as it passes over a target.
    /// </summary>
    public enum DropFlying
    {
        Enter,
        Over,
        Leave
    }
}
