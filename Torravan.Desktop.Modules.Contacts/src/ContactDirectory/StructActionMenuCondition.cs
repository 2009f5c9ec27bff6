/*
 * Describes one menu entry for a search condition: an action, a condition ID, its display text and
 * optional extra data.
 */
namespace Torravan.Desktop.Modules.Contacts.ContactDirectory
{
    public class StructActionMenuCondition
    {
        public object action;
        public string conditionId;
        public string conditionDisplay;
        public object data;

        /// <summary>
        /// The three-argument form leaves data null, so readers must check for null before using
        /// it.
        /// </summary>
        public StructActionMenuCondition(object action, string conditionId, string conditionDisplay)
        {
            this.action = action;
            this.conditionId = conditionId;
            this.conditionDisplay = conditionDisplay;
            data = null;
        }

        public StructActionMenuCondition(object action, string conditionId, string conditionDisplay, object data)
        {
            this.action = action;
            this.conditionId = conditionId;
            this.conditionDisplay = conditionDisplay;
            this.data = data;
        }
    } 
}
