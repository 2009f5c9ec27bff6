/*
 * Abstract holder of one string constant, RemoveCondition, equal to its name.
 */
using System.Windows;

namespace Torravan.Desktop.Modules.Contacts
{
    public abstract class ContactViewMenuCondition
    {
        protected ContactViewMenuCondition() { }
        public const string RemoveCondition = "RemoveCondition";
    }
}
