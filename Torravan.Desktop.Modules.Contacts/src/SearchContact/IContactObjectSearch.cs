/*
 * Declares a searchable contact: an untyped contact object, a name, and emails added or removed
 * one at a time with a bool result.
 */
using System.ComponentModel;
using System;
using Torravan.Desktop.Modules.Contacts.IWContact;

namespace Torravan.Desktop.Modules.Contacts.SearchContact
{
    public interface IContactObjectSearch : INotifyPropertyChanged
    {
        Object   ContactObject   { get; set; }
        string   ContactName     { get; set; }
        string   EmailsContact {get;}

        bool     AddEmailAddress(string emailAddress);
        bool     RemoveEmailAddress(string emailAddress);
    }
}
