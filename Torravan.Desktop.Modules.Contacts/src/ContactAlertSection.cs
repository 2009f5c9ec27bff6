/*
 * Abstract holder of five strings, each equal to its name. They are static readonly rather than
 * const, so they are read at run time and cannot be used as switch case labels.
 */
using System.Windows;

namespace Torravan.Desktop.Modules.Contacts
{
    public abstract class ContactAlertSection
    {
        protected ContactAlertSection() { }

        public static readonly string ContactDirectory = "ContactDirectory";
        public static readonly string ContactInformation = "ContactInformation";
        public static readonly string ContactHistory = "ContactHistory";
        public static readonly string MergeContact = "MergeContact";
        public static readonly string MergeInteraction = "MergeInteraction";
    }
}
