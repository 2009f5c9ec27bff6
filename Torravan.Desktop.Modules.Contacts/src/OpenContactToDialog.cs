/*
 * Opens the contact container view in the workspace gadget window when the chain's step is named
 * "ContactOpenToDialog". The constructor registers IMainToolbarContainerView under a view name,
 * and Execute later shows that same name.
 */
using System.Collections.Generic;

using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Modules.Windows.Views.Toolbar.MyWorkplace.Gadget;
using Torravan.Desktop.Modules.Contacts.MainToolbarContainer;

namespace Torravan.Desktop.Modules.Contacts
{
  [ElementOfCommand (parameters = "ActionTarget: Torravan.Desktop.Modules.Windows.Interactions.ActionTarget")]
  class OpenContactToDialog : ContactCommand
  {
    private readonly IGadgetMyWorkspaceWindowController gadgetMyWorkspaceWindowController;

    /// <summary>
    /// Registration happens once per instance, at construction. So the view name used here must
    /// match the one passed to ShowView.
    /// </summary>
    public OpenContactToDialog (IUnityContainer container, IGadgetMyWorkspaceWindowController oGadgetMyWorkspaceWindowController, IAgent agent)
      : base(container, agent)
    {
      gadgetMyWorkspaceWindowController = oGadgetMyWorkspaceWindowController;
      gadgetMyWorkspaceWindowController.AddView(typeof(IMainToolbarContainerView), "GadgetContactContainerView");
    }

    /// <summary>
    /// Returns false on every path, whether or not the view was shown.
    /// </summary>
    public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progress)
    {
      try
      {
        log.Info("ContactOpenToDialog");

        if (parameters != null)
        {
          // A non-string ChainOfCommandName throws here; the catch logs only the message and
          // returns false.
          var commandName = (string)parameters.TryGetValue("ChainOfCommandName");
          {
            if (commandName == "ContactOpenToDialog")
            {
              gadgetMyWorkspaceWindowController.ShowView("GadgetContactContainerView");

              return false;
            }
          };
        }
        return false;
      }
      catch (System.Exception ex)
      {
        log.ErrorFormat("ContactOpenToDialog Exception {0}", ex.Message);
        return false;
      }
    }
  }
}
