/*
 * Central model read by the toolbar, gadget, system tray, toaster and My Workplace models. It
 * exposes the agent and window behaviour flags for topmost, docked, auto-hide, gadget and main
 * visibility. It also holds the size managers, the theme manager, and commands for agent state
 * changes, log on and off, place, theme and language changes, the tuning wizard and updates.
 * Several settable flags sit beside an IsItPossible or CanUse member with a matching name.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using Torravan.Desktop.Infrastructure.Collections;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure.Theming;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Windows.Common.DimSize;
using Torravan.Desktop.Modules.Windows.Views.Common.DimSize;

namespace Torravan.Desktop.Modules.Windows.Views.Toolbar
{
    public interface IApplicationCore
    {
        IAgent Agent { get; }

        #region Upgrade

        bool IsUpgradable { get; }

        #endregion
        bool ShowGadget { get; set; }
        bool ShowMain { get; set; }
        bool IsItPossibleShowGadgetView { get; set; }
        bool IsItPossibleShowMainView { get; set; }
        bool IsAlwaysOnTopMenuVisible { get; set; }

        bool GadgetIsTopmost { get; set; }
        bool ShowGadgetStatistics { get; set; }
        bool IsGadgetStatisticsAvailable { get; set; }
        bool ToolbarIsTopmost { get; set; }
        bool ToolbarIsDocked { get; set; }
        bool ToolbarIsAutoHide { get; set; }
        bool IsAutoHideMenuVisible { get; set; }
        bool IsEnableToolbarTopmost { get; set; }

        #region Window Sizes Wizards

        IMainSizeManager MainSizeManager { get; set; }

        IWorkplaceSizeManager WorkplaceSizeManager { get; set; }

        #endregion

        #region Status
        string SystrayIconToolTip { get;}
        bool ShowAgentStateDock { get; set; }
        ICommand TestAlertCommand { get; }
        IThemeManager ThemeManager { get; }
        /// <summary>
        /// Typed as an IChainOfCommand rather than a plain ICommand.
        /// </summary>
        IChainOfCommand CloseApplicationCommand { get; }

        ICommand AgentStatusReadyCommand { get; }
        ICommand AgentStatusNotReadyCommand { get; }
        ICommand AgentStatusDndCommand { get; }
        ICommand AgentStatusNotReadyAfterCallWorkCommand { get; }
        ICommand AgentLogOnCommand { get; }
        ICommand AgentLogOffCommand { get; }
        ICommand InvokeTuningWizardCommand { get; }
        ICommand ChangeThemeCommand { get; }
        ICommand ClickOnceUpdateCommand { get; }
        ICommand ChangePlaceCommand { get; }
        ICommand ChangeLanguageCommand { get; }

        /// <summary>
        /// Holds the same item type that IAgentStateCommandManager.GetAgentStateCommand returns.
        /// </summary>
        IList<IAgentStateCommandItem> ActionCodeItemList { get; }

        /// <summary>
        /// A DispatchedObservableCollection of IMediaItem entries for the media tooltip.
        /// </summary>
        DispatchedObservableCollection<IMediaItem> MediaItemsTooltip { get; }

        IAgentStateItem AgentStateItem { get; }

        bool IsEnabledChangePlace { get; }
        #endregion
        /// <summary>
        /// Read-write, so any holder of this interface can set it.
        /// </summary>
        bool IsClosingApplication { get; set; }
        void InitializeCurrentWindow();
        bool IsEnabled { get; set; }

        bool CanUseShowGadgetView { get; }

        bool CanUseShowMainView { get; }
    }
}
