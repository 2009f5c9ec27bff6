/*
 * Answers the "ContactAttributeInfoOrder" step of a command chain. It loads contact attributes
 * through a container-resolved IContactAttributes and adds the valid displayed ones to the shared
 * parameter dictionary. Other chain names pass through untouched.
 */
using System.Collections.Generic;

using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Modules.Contacts.Attributes;

namespace Torravan.Desktop.Modules.Contacts
{
  [ElementOfCommand(parameters = "AttributesListOrdered:IContactAttributeField[], output parameter")]
  class ContactAttributeInfoOrderCommand : ContactCommand
  {
    public ContactAttributeInfoOrderCommand(IUnityContainer container, IAgent agent)
      : base(container, agent)
    {
    }

    /// <summary>
    /// Returns false on every path, including after a caught exception.
    /// </summary>
    public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progress)
    {
      try
      {
        log.Info("ContactAttributeInfoOrderCommand");
        if (parameters != null)
        {
          // A ChainOfCommandName value that is not a string makes this cast throw; the catch logs
          // it.
          var commandName = (string)parameters.TryGetValue("ChainOfCommandName");
          {
            if (commandName == "ContactAttributeInfoOrder")
            {
              var contactAttributes = container.Resolve<IContactAttributes>();
              contactAttributes.LoadContactAttributes();

              var attributesListOrdered = contactAttributes.GetValidDisplayedAttributes();
              // Unlike the indexer, Add throws if "AttributesListOrdered" already exists, so a
              // repeated run on the same dictionary ends in the catch.
              parameters.Add("AttributesListOrdered", attributesListOrdered);

              return false;
            }
          };
        }
        return false;
      }
      catch (System.Exception ex)
      {
        log.ErrorFormat("ContactAttributeInfoOrderCommand Exception {0}", ex.Message);
        return false;
      }
    }
  }
}
