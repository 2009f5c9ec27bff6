/*
 * Declares the merge window's model: a context object and the chosen MergeMode.
 */
using Torravan.Desktop.Modules.Windows.Event;

namespace Torravan.Desktop.Modules.Contacts.ContactMerge
{
    public interface IContactMergeWindowModel : ISubRoom
    {
        object Context { get; set; }

        MergeMode MergeModeSelection { get; set;  }
    }
}
