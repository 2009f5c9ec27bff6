using System;

using System.Runtime.Remoting.Messaging;
using Torravan.Desktop.Modules.Contacts.Attributes;
using Torravan.Desktop.Modules.Contacts.Requests;

namespace Torravan.Desktop.Modules.Contacts.Requests
{
	/// <summary>
	/// This Event Handler is used when the contact service has an information to share with the client.
	/// </summary>
	/// <param name="sender"></param>
	/// <param name="e"></param>
    public delegate void InfoEventHandler(object sender, EventArgs e);
}
