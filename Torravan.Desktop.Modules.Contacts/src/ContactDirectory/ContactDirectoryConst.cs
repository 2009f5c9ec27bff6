/*
 * Holds one compile-time string constant, RefIdContact, in an abstract holder class.
 */
using System;

namespace Torravan.Desktop.Modules.Contacts.ContactDirectory
{
    internal abstract class ContactDirectoryConst
    {
        public const String RefIdContact = "Id";
    }
}
