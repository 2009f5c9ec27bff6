/*
 * Holds one ICase reference so that a case can be passed between components.
 */
using Torravan.Desktop.Modules.Core.Model.Interactions;

namespace Torravan.Desktop.Modules.Windows.Event
{
    public class FocusCaseEvent
    {
        public ICase Case
        {
            get; set;
        }
    }
}
