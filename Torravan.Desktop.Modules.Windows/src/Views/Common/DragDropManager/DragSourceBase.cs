/*  Drag & drop manager 
 *
 */

using System;
using System.ComponentModel;
using System.IO;
using System.Windows;


namespace Torravan.Desktop.Modules.Windows.Views.Common.DragDropManager
{
    /// <summary>
    /// Class representing UI element capable to drop.
    /// </summary>
    public abstract class DragSourceBase
    {
        #region field
        /// <summary>
        /// Scheme format to filter Drag drop action.
        /// </summary>
        private string supportedFormat = DataFormats.FileDrop;

        /// <summary>
        /// Defaults are Copy and FileDrop until a SourceUI whose Tag supplies other settings is
        /// assigned.
        /// </summary>
        private DragDropEffects _SupportedEffects = DragDropEffects.Copy;
        private UIElement _sourceElt;
        /// <summary>
        /// A new GUID is made per instance and never changes, so each drag source keeps one stable
        /// id.
        /// </summary>
        private Guid _UnicID = System.Guid.NewGuid();

        #endregion

        #region properties


        /// <summary>
        /// Gets or sets the source UI.
        /// </summary>
        /// <value>The source UI.</value>
        public virtual UIElement SourceUI
        {
            get { return _sourceElt; }
            set
            {
                // Effects and Directory are copied from the Tag only at assignment time, and later
                // changes to the Tag are not seen. If the element is not a FrameworkElement, or
                // its Tag is not IAttributesDragDrop, including a null SourceUI, the previous
                // effects and directory stay.
                _sourceElt = value;
                FrameworkElement el = _sourceElt as FrameworkElement;
                IAttributesDragDrop context = el != null ? el.Tag as IAttributesDragDrop : null;
                if (context != null)
                {
                    this.SupportedEffects = context.AllowDrag;
                    this.Directory = context.TempFolder;
                }
            }
        }

        public string UnicID
        {
            get
            {
                // Returned in the GUID's default string form, 32 hex digits in hyphenated groups.
                return _UnicID.ToString();
            }
        }

        /// <summary>
        /// Gets or sets the supported effects.
        /// </summary>
        /// <value>The supported effects.</value>
        public virtual DragDropEffects SupportedEffects
        {
            get { return _SupportedEffects; }
            set { _SupportedEffects = value; }
        }

        /// <summary>
        /// Gets or sets the supported format.
        /// </summary>
        /// <value>The supported format.</value>
        public virtual string SupportedFormat
        {
            get { return this.supportedFormat; }
            set { this.supportedFormat = value; }
        }

        /// <summary>
        /// Gets or sets the directory.
        /// </summary>
        /// <value>The directory.</value>
        public string Directory { get; set; }
        #endregion

        #region method

        /// <summary>
        /// Get the DataObject which will be passed during the drag drop 
        /// operation.  This Method is called after IsDraggable().
        /// </summary>
        /// <param name="draggedElt">UI element that is initiating the drag.</param>
        /// <returns>Data object containing the UI element being dragged.</returns>
        public abstract DataObject GetDataObject(UIElement draggedElt);

        /// <summary>
        /// Optional function called when the drag-drop operation is finished.
        /// This can be useful when you want to give the UI something to show the
        /// user when the drag-drop operation is complete.
        /// This function is only called if the drop was an accepted drop.
        /// </summary>
        /// <param name="draggedElt">The drag initiator.</param>
        /// <param name="data">The object data.</param>
        /// <param name="finalEffects">Drag-Drop Effects</param>
        public abstract void FinishDrag(UIElement draggedElt, IDataObject data, DragDropEffects finalEffects);

        /// <summary>
        /// Callback to determine whether we can drag out of this element.
        /// </summary>
        /// <param name="dragElt">UI element to be dragged out.</param>
        /// <returns>Null if we should not initiate dragging out; 
        /// otherwise, returns the UI element that should be dragged out.</returns>
        public abstract UIElement IsDraggable(UIElement dragElt);
        #endregion method
    }
}
