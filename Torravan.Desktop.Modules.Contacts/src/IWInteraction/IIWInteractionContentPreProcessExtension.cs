/*
 * Declares an extension that returns a normalized version of given interaction content.
 */
using Torravan.Desktop.Modules.Contacts.IWContact;

namespace Torravan.Desktop.Modules.Contacts.IWInteraction
{
    public interface IIWInteractionContentPreProcessExtension
    {
        IIWInteractionContent GetNormalizedContent(IIWInteractionContent interactionContent);
    }
}
