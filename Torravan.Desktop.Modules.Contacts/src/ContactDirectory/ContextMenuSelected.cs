/*
 * Remembers which graphic contact and context menu are currently selected, and whether that menu
 * is the more-action menu.
 */
using System.Windows.Controls;
using Torravan.Desktop.Modules.Contacts.GraphicContact;

namespace Torravan.Desktop.Modules.Contacts.ContactDirectory
{
    public class ContextMenuSelected
    {
        public IGraphicContact graphicContact;
        public ContextMenu contextMenu;
        public bool MoreActionMenu;
        
        /// <summary>
        /// Resets all three fields to their defaults: both references to null and the flag to
        /// false.
        /// </summary>
        public void Clear()
        {
            graphicContact = null;
            contextMenu = null;
            MoreActionMenu = false;
        }
    }
}
