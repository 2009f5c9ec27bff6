/*
 * Declares the search window's model: LoadInitialization takes a target dictionary of the same
 * type as ListTargetOrigine, and ListTargetMedia holds ITargetObject entries. The Synchronised
 * methods each take an action name together with either a picked contact or typed address text.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

using Torravan.Desktop.Modules.Contacts.GraphicContact;


namespace Torravan.Desktop.Modules.Contacts.SearchContact
{
    public interface IContactSearchWindowModel
    {
     
        object Context { get; set; }

        string TitleWindow { get; }

        IDictionary<string, object> ListTargetOrigine { get; set; }
        ObservableCollection<ITargetObject> ListTargetMedia { get; set; }

        bool IsToEditable { get; set; }     

        void LoadInitialization(IDictionary<string, object> listTarget);

        void SynchronisedList(string actionTo, IGraphicContact graphicContact);
        void SynchronisedTextChangedToList(string actionTo, string listAddress);
    }
}
