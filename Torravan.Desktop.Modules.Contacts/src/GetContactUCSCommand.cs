/*
 * Fetches one contact's attributes synchronously and hands back the filled contact under
 * "IWContact". The contact id comes from "CommandParameter". The attribute names come from
 * "ContactAttributes" when that key exists, or else from the displayed-attribute field names,
 * passed through IContactExtensionManager. Returns true when it stops early and false once the
 * output is stored.
 */
using System.Collections.Generic;
using System.Linq;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Contacts.Requests;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Modules.Contacts.CrossData;
using Torravan.Desktop.Modules.Contacts.Attributes;
using Torravan.Desktop.Modules.Contacts.IWContact;

namespace Torravan.Desktop.Modules.Contacts
{
  [ElementOfCommand(parameters = "CommandParameter: System.String  (ContactId)|\r\n\t\t\t\t\t\t\t\t    ContactAttributes: System.Collections.Generic.IList<System.String>, if key is missing get ContactAttributes defined in option 'contact.displayed-attributes'|\r\n\t\t\t\t\t\t\t\t\tIWContact: Torravan.Desktop.Modules.Contacts.IWContact.IIWContact, output parameter")]
  class GetContactUCSCommand : ContactCommand
  {
    public GetContactUCSCommand(IUnityContainer container, IAgent agent)
      : base(container, agent)
    {

    }

    public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progress)
    {
      log.Info("GetContactUCSCommand");

      var contactId = parameters.TryGetValue("CommandParameter") as string;

      // A null or empty id stops the command before any service is resolved.
      if (string.IsNullOrEmpty(contactId)) return true;

      string[] contactAttributes = null;

      // A present key takes priority even if its value is not an IList<string>. In that case
      // contactAttributes stays null and the command fails below, with no fallback to the
      // displayed attributes.
      if (parameters.ContainsKey("ContactAttributes"))
      {
        var contactAttributesList = parameters.TryGetValue("ContactAttributes") as IList<string>;
        if (contactAttributesList != null)
        {
          // For example, a two-item list becomes a two-element array for the request.
          contactAttributes = contactAttributesList.ToArray();
        }
      }
      else
      {
        var contactAttributesMngr = container.Resolve<IContactAttributes>();
        var contactDataMngr = container.Resolve<IContactExtensionManager>();
        contactAttributes = contactDataMngr.GetRequestContactAttributes(contactAttributesMngr.GetValidDisplayedAttributesFieldNames());
      }

      if (contactAttributes == null)
      {
        log.Error("GetContactUCSCommand ContactAttributes is missing");
        return true;
      }

      var dataRequest = container.Resolve<IContactHandlingResponse>();
      var contactHandling = container.Resolve<IContactHandling>();
      var contact = container.Resolve<IIWContact>();

      // The id is set on the contact before it is attached, so the request names which contact to
      // fetch.
      contact.Id = contactId;
      dataRequest.contact = contact;

      // A failed fetch returns true without writing "IWContact".
      if (!contactHandling.GetContactAttributesSynchronous (contactAttributes, dataRequest))
      {
        return true;
      }

          // The indexer replaces any earlier "IWContact" value, storing whatever contact the
          // request holds after the call.
          parameters["IWContact"] = dataRequest.contact;

      return false;
    }

  }
}
