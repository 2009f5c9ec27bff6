/*
 * Bundles an action, a graphic contact and the number called. Because it is a class, copies share
 * the same object.
 */
using Torravan.Desktop.Modules.Contacts.GraphicContact;

namespace Torravan.Desktop.Modules.Contacts.ContactDirectory 
{
    public class StructActionContact
    {
        public object action;
        public IGraphicContact graphicContact;
        public object numberCalled;

        /// <summary>
        /// Fields stay public and typed as object, so callers must cast action and numberCalled
        /// back to their real types.
        /// </summary>
        public StructActionContact(object action, IGraphicContact graphicContact, object numberCalled)
        {
            this.action = action;
            this.graphicContact = graphicContact;
            this.numberCalled = numberCalled;
        }
     } 

}
