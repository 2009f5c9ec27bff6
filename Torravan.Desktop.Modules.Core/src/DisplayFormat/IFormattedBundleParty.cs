/*
 * Adds a settable DisplayName to a formatted object that also implements non-generic IComparable,
 * so default comparers can order instances.
 */
using System;
using System.ComponentModel;
using Torravan.Desktop.Infrastructure.ObjectFormat;
using Torravan.Desktop.Modules.Core.Model.Interactions;

namespace Torravan.Desktop.Modules.Core.DisplayFormat
{
    public interface IFormattedBundleParty : IFormattedObject, IComparable
    {
        string DisplayName { get; set; }
    }
}
