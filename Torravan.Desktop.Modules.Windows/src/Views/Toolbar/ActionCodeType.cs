/*
 * Classifies agent state commands as Ready, NotReady or NotReadyActionCode, with values 0, 1 and
 * 2.
 */
using System.Windows;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure.Events;
using Torravan.Desktop.Modules.Core.Model.Agents;

namespace Torravan.Desktop.Modules.Windows.Views.Toolbar
{
    public enum ActionCodeType
    {
        Ready,
        NotReady,
        NotReadyActionCode
    }
}
