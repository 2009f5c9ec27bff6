/*
 * Describes one contact attribute value with primary and default flags, a description and its
 * display name. It is both a comparer and comparable, and Clone returns the same interface type.
 */
using System;
using System.Collections.Generic;
using Microsoft.Practices.Composite.Modularity;
using Microsoft.Practices.Unity;
using Torravan.Platform.Commons.Logging;

namespace Torravan.Desktop.Modules.Contacts.IWContact
{
    public interface IContactAttributeInfo : IComparer<IContactAttributeInfo>, IComparable
    {
        string Id { get; set; }
        object Value { get; set; }
        bool IsPrimary { get; set; }
        bool IsDefault { get; set; }

        string Description { get; set; }
        
        string DisplayNameOfDescription { get; set; }

        IContactAttributeInfo Clone();
    }
}
