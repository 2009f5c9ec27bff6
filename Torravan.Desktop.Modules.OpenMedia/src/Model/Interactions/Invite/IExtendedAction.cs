/*
 * Holds a parameter dictionary and four command strings for an invite action: begin, end, error
 * and expiration.
 */
using System.Collections.Generic;
using Torravan.Enterprise.Model.Chat;

namespace Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Invite
{
    public interface IExtendedAction
    {
        IDictionary<string, object> Parameters { get; set; }

        string ErrorCommand { get; set; }

        string ExpirationCommand { get; set; }

        string BeginCommand { get; set; }

        string EndCommand { get; set; }

    }
}
