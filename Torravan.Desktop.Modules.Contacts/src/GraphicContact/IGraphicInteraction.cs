using System.ComponentModel;
using Torravan.Desktop.Modules.Contacts.IWInteraction;

namespace Torravan.Desktop.Modules.Contacts.GraphicContact
{
    /// <summary>
    /// Interaction shown in the UI; Enabled is false when the interaction was not found.
    /// </summary>
    public interface IGraphicInteraction : INotifyPropertyChanged
    {
        /// <summary>
        /// Id of interaction.
        /// </summary>
        string Id{ get; set; }

        /// <summary>
        /// Is interaction found.
        /// </summary>
        bool Enabled { get; set; }

        IIWInteraction WInteraction { get; set; }
    }
}
