/*
 * Declares an event handler signature taking a sender and plain EventArgs.
 */
using System;

namespace Torravan.Desktop.Modules.Contacts.ContactHistory
{
    public delegate void InfoEventHandler(object sender, EventArgs e);
}
