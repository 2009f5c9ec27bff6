/*
 * Pairs a stopwatch, created but not started in the constructor, with a timer that stays null
 * until assigned.
 */
namespace Torravan.Desktop.Modules.Contacts.ContactDirectory
{
    public class TimeoutManagement
    {
        public TimeoutManagement()
        {
            Stopwatch = new System.Diagnostics.Stopwatch();
        }

        public System.Diagnostics.Stopwatch Stopwatch  { get; private set; }
        public System.Threading.Timer Timer { get; set; }        
    }
}
