/*
 * Holds one string constant naming the KPI gadget view.
 */
using System.Windows;
using Torravan.Desktop.Modules.Statistics.CallCenterStatistics;

namespace Torravan.Desktop.Modules.Statistics.KPIs
{
    public abstract class KPIViewEvents
    {
        public const string GadgetView = "KPIGadgetView";
    }
}
