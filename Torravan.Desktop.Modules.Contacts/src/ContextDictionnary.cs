/*
 * Abstract holder of one string constant, ContextContactMain, whose value equals its name.
 */
using System.Windows;

namespace Torravan.Desktop.Modules.Contacts
{
    public abstract class ContextDictionnary
    {
        protected ContextDictionnary() { }
        // Context contact
        public const string ContextContactMain = "ContextContactMain";
    }
}
