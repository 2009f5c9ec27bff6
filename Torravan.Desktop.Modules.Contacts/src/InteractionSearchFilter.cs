/*
 * Internal implementation of IInteractionSearchFilter holding just a settable condition string.
 */
namespace Torravan.Desktop.Modules.Contacts
{
    internal class InteractionSearchFilter : IInteractionSearchFilter
    {
        #region IInteractionSearchFilter Members

        public string ConditionFilter { get; set; }

        #endregion
    }
}
