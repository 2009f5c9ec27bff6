/*
 * Declares the team-lead toolbar view contract, whose view model is exposed through a settable
 * Model property.
 */
using Torravan.Desktop.Infrastructure;

namespace Torravan.Desktop.Modules.TeamLead.Views.Interactions.Toolbar
{
    /// <summary>
    /// ITeamLeadToolbarView interface.
    /// </summary>
    public interface ITeamLeadToolbarView : IView
    {
        ITeamLeadToolbarViewModel Model
        {
            get;
            set;
        }
    }
}
