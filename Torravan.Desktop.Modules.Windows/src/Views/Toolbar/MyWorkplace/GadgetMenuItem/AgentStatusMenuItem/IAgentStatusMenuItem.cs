/*
 * Lets the agent status menu item receive its sort position.
 */
namespace Torravan.Desktop.Modules.Windows.Views.Toolbar.MyWorkplace.GadgetMenuItem.AgentStatusMenuItem
{
    public interface IAgentStatusMenuItem
    {
        void SetSortIndex(int iSortIndex);
    }
}
