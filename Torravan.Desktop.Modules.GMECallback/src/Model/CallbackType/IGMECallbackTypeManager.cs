/*
 * Declares the manager that loads callback types, which exposes its option and business attribute
 * names, and the error codes a lookup can report.
 */
namespace Torravan.Desktop.Modules.GMECallback.Model.CallbackType
{
    public interface IGMECallbackTypeManager
    {
        /// <summary>
        /// Retrieve the business atttribute name.
        /// </summary>
        string OptionName { get; }
        string BusinessAttribute { get; }
        IGMECallbackTypeResponse GetGMECallbackTypes();
    }
    public enum IGMECallbackTypeResponseError
    {
        No,
        ConfigServerNoConnected,
        OptionEmpty,
        BusinessAttributeNotFound,
        BusinessAttributeIsEmpty,
        BusinessAttributeValuesAreDisables,
    }
}
