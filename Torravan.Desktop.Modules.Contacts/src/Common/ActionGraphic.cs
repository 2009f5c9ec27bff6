/*
 * Pairs an action with optional parameters, both typed as object, so any kind of action can be
 * passed and readers must cast it back.
 */
namespace Torravan.Desktop.Modules.Contacts.Common
{

    public class ActionGraphic
    {
        #region FIELDS
        public object action;
        public object parameters;
        #endregion FIELDS

        #region CONSTRUCTORS
        public ActionGraphic(object action, object parameters = null)
        {
            this.action = action;
            this.parameters = parameters;
        } 
        #endregion CONSTRUCTORS
    }
}
