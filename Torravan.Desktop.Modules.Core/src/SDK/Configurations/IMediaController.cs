/*
 * Maps media controller names to business attribute values and turns a media name into its display
 * name.
 */
using System.Collections.Generic;
using Torravan.Desktop.Modules.Core.Model.BusinessAttributes;

namespace Torravan.Desktop.Modules.Core.SDK.Configurations
{
    public interface IMediaController
    {
        IDictionary<string, IBusinessAttributeValue> GetMediaControllerName();
        string GetMediaDisplayName(string media);
    }
}
