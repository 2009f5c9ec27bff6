/*
 * Carries attached data as a KeyValueCollection with a settable override key and value, and
 * reports through a bool whether a list of dictionary elements was updated.
 */
using System.Collections.Generic;
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Platform.Commons.Collections;

namespace Torravan.Desktop.Modules.Core.Configurations
{
    public interface IConfigAttachedData
    {
        KeyValueCollection AttachedData { get; set; }

        string OverrideKey { get; set; }

        string OverrideValue { get; set; }

        bool UpdateDictionaryElements(IList<DictionaryElement> list);
    }
}
