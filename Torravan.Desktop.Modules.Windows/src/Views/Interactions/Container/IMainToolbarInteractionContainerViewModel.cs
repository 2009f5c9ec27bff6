/*
 * Model behind the main toolbar interaction container, with property change notification for
 * binding. It keeps an observable list of IInteractionViewItem entries, adds a node for an
 * interaction together with a logo image, and removes that node again. SetModel attaches a case
 * and its case controller. InitializeToolbarModel takes an observable collection of the same type
 * that ToolbarViewsList exposes.
 */
using System.ComponentModel;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Windows.Interactions;
using ComponentObjectModel = Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;
using ProtocolObjects = Torravan.Platform.Configuration.Protocols.Types;

namespace Torravan.Desktop.Modules.Windows.Views.Interactions.Container
{
    public interface IMainToolbarInteractionContainerViewModel : INotifyPropertyChanged
    {
        void InitializeToolbarModel(System.Collections.ObjectModel.ObservableCollection<IInteractionViewItem> toolbarViewsList);

        IInteractionViewItem AddNode(IInteraction interaction, System.Windows.Media.ImageSource logo);

        /// <summary>
        /// Returns a bool, so a caller can tell whether the removal took place.
        /// </summary>
        bool RemoveNode(IInteraction interaction);

        void Release();

        System.Collections.ObjectModel.ObservableCollection<IInteractionViewItem> ToolbarViewsList {get;}

        IMainToolbarInteractionsController ParentController{get;}

        void Update();

        void Refresh();

        void SetModel(ICase model, ICaseController mainController);
    }
}
