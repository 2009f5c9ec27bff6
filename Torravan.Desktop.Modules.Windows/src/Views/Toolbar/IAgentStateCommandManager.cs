/*
 * Builds the agent state command list from six supplied commands (ready, not ready, after call
 * work, dnd, log on, log off). It also answers whether a given command and action code may
 * execute.
 */
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Input;

namespace Torravan.Desktop.Modules.Windows.Views.Toolbar
{
    public interface IAgentStateCommandManager
    {
        IList<IAgentStateCommandItem> GetAgentStateCommand(ICommand readyCommand, ICommand notReady, ICommand afterCallWorkCommand, ICommand dndCommand, ICommand logOnCommand, ICommand logOffCommand);

        bool CanExecuteAgentStateCommand(string command, string actionCode);
 
    }
}
