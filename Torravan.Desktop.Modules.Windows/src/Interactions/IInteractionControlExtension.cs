/*
 * Per-media extension contract for creating and removing interaction controls. It also supplies
 * icons, image definition keys and state labels, lists the actions requested for a target, and
 * hooks into case-data history. Each call receives the IInteraction concerned, and SupportedMedia
 * lists the media names the extension handles. IVisualStateExtension adds one image key lookup,
 * and InteractionMediaIconSource names the place where an icon is shown.
 */
using System.Collections.Generic;
using System.Drawing;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Windows.Views.Common.CaseDataView;
using MediaIcon = System.Windows.Media.ImageSource;

namespace Torravan.Desktop.Modules.Windows.Interactions
{
    public interface IInteractionControlExtension
    {
        /// <summary>
        /// Asks whether a control can be created now; this is separate from
        /// CreateInteractionControl, which returns its own bool result.
        /// </summary>
        bool CanCreateInteractionControlNow(IInteraction interaction);
        bool CreateInteractionControl(IInteraction interaction, object context);
        void RemoveInteractionControl(IInteraction interaction, object context);
        MediaIcon GetInteractionMediaIcon(IInteraction interaction, InteractionMediaIconSource source);
        /// <summary>
        /// Obsolete members raise a compiler warning for callers; the string DefinitionKey methods
        /// below return keys instead of an ImageSource.
        /// </summary>
        [System.Obsolete("Since 8.5")]
        MediaIcon GetInteractionMediaIconRecorded(IInteraction interaction, InteractionMediaIconSource source);
        MediaIcon GetInteractionMediaResponceIcon(IInteraction interaction);
        [System.Obsolete("Since 8.5")]
        MediaIcon GetInteractionSilentMonitoringMediaIcon(IInteraction interaction);
        [System.Obsolete("Since 8.5")]
        MediaIcon GetInteractionSilentMonitoringMediaIconRecorded(IInteraction interaction);
        /// <summary>
        /// Returns a System.Drawing Icon, not the WPF ImageSource aliased here as MediaIcon.
        /// </summary>
        Icon GetInteractionMediaDrawingIcon(IInteraction interaction);
        string GetInteractionStateLabel(IInteraction interaction, BundleParty bundleParty);
        /// <summary>
        /// The ActionTarget value tells where the action request comes from; the context is passed
        /// as an untyped object.
        /// </summary>
        IList<RequestedAction> RequestActions(string capacity, ActionTarget target, object context);
        string BeforeCloseCommand { get; }
        string CloseInteractionCommand { get; }        
        string PossibleToCloseInteractionCommand { get; }
        void UpdateCaseViewContextBeforeCreateCaseView(object context, IInteraction interaction);
        void InteractionCreateCaseDataHistoric(IInteraction interaction, IList<CaseData> caseData);
        void InteractionUpdateCaseDataHistoric(IInteraction interaction, IList<CaseData> caseDatas);
        IList<string> SupportedMedia { get; }
        bool CreateInteractionToolTipViewInRegion(IInteraction interaction, object context);
        string GetImageDefinitionKey(IInteraction interaction);
        string GetImageResponceDefinitionKey(IInteraction interaction);
        string GetImageRecordedDefinitionKey(IInteraction interaction);
        string GetInteractionSilentMonitoringMediaIconDefinitionKey(IInteraction interaction);
        string GetInteractionSilentMonitoringMediaIconRecordedDefinitionKey(IInteraction interaction);
    }

    public interface IVisualStateExtension
    {
        string GetVisualStateImageDefinitionKey(IInteraction interaction);
    }
    public enum InteractionMediaIconSource {
        Png,
        Ico,
        Archive,
        Icon,
        Itemplate,
        Ribbon,
        ToolTip,
        WindowIcon,
        InteractionMediaIconSourceCaseHistory,
        LogList,
        DesktopIcon,
        BundleHeader
    }
}
