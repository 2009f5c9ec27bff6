/*
 * Carries a type and value pair as two settable strings to satisfy IHistoryContext, with no logic
 * and no checks on either value.
 */
namespace Torravan.Desktop.Modules.Contacts.Attributes
{
    using Torravan.Desktop.Modules.Contacts.Requests;
    public class HistoryContext : IHistoryContext
    {       
        #region IHistoryContext Membres

        public string type
        {
            get;
            set;
        }

        public string value
        {
            get;
            set;
        }

        #endregion
    }
}
