/*
 * Both declarations have no access modifier, so they are internal to this assembly. The interface
 * gives an id, a Get call and a content getter.
 */
using System;
using Torravan.Desktop.Modules.Contacts;

namespace Torravan.Desktop.Modules.OpenMedia.Model.WBInteraction
{
    delegate void InfoEventHandler(object sender, EventArgs e);

    interface IUCSInteraction
    {
        string Id { get; }
        void Get();
        Torravan.Desktop.Modules.Contacts.IWInteraction.IIWInteractionContent GetInteractionContent();
    }
}
