/*
 * Two plain data carriers: event arguments naming a case and its container type, and an action
 * type paired with its parameter dictionary.
 */
using System.Collections.Generic;
using Torravan.Desktop.Modules.Core.Model.Interactions;


namespace Torravan.Desktop.Modules.Windows.Views.Interactions.Container
{
    public class CaseViewEventArgs : System.EventArgs
    {
        public string CaseId { get; set; }
        public InteractionContainerType  ContainerType { get; set; }

    }

    public class ManagementAction
    {
        public ManagementActionType Action { get; set; }
        public IDictionary<string, object > Parameters { get; set; }
    }
}
