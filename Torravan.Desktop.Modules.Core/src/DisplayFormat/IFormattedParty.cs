/*
 * Formats a party with a settable DisplayName and takes a related interaction through
 * IFormattedPartyInformation.
 */
using System.ComponentModel;
using Torravan.Desktop.Infrastructure.ObjectFormat;
using Torravan.Desktop.Modules.Core.Model.Interactions;

namespace Torravan.Desktop.Modules.Core.DisplayFormat
{
    public interface IFormattedParty :
        IFormattedObject, IFormattedPartyInformation
    {
        string DisplayName { get; set; }
    }
}
