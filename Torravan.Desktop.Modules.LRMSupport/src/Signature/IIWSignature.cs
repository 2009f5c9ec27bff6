/*
 * Contract for the signature singleton: signature collections, the IWSign marker key, token
 * replacement, and methods that stamp signatures into command parameter dictionaries in place.
 */
using Torravan.Platform.Commons.Collections;
using System.Collections.Generic;

namespace Torravan.Desktop.Modules.LRMSupport.Signature
{
    public interface IIWSignature
    {
        KeyValueCollection GetTSignature();
        KeyValueCollection GetISignature();
        void AddToken(string Name, string Sign);
        string IWSign { get; }
        void ReplaceValue(KeyValueCollection k, string Name, string Sign);
        void UpdateInxParams(IDictionary<string, object> parameters);
        void UpdateTLibParams(IDictionary<string, object> parameters);
    }
}
