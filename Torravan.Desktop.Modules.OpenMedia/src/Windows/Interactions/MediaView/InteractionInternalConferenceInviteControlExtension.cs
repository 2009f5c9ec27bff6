/*
 * Adapts internal conference invite interactions to the generic interaction control extension
 * contract. For icons and case-data history, it casts the interaction to
 * IInteractionInternalConferenceInvite, resolves a named IInternalConferenceInviteControlExtension
 * from the Unity container using the invite's MediaType, and forwards the call. Any failure during
 * resolution or delegation is swallowed, and a null or base-class result is used instead. State
 * labels are computed here by mapping the interaction state to a localization key. The remaining
 * members return false, null or an empty list, or do nothing, so this extension creates no control
 * and requests no actions.
 */
using System.Collections.Generic;
using System.Drawing;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.OpenMedia.Model.Interactions;
using Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Invite;
using Torravan.Desktop.Modules.Windows.Interactions;
using Microsoft.Practices.Unity;
using Tomers.WPF.Localization;
using System.Windows.Media;


using Torravan.Desktop.Modules.Windows.Views.Common.CaseDataView;

using ILogger = Torravan.Platform.Commons.Logging.ILogger;
using Torravan.Desktop.Modules.Windows.Views.Common;

namespace Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView
{
    /// <summary>
    /// Shares the Unity container through the base class, and every per-media lookup goes through
    /// it.
    /// </summary>
    internal class InteractionInternalConferenceInviteControlExtension : InteractionControlExtension, IInteractionControlExtension
    {
        private const int OrderActionChat = 30;
        private readonly IViewManager viewManager;
        private readonly ICommandManager commandManager;

        /// <summary>
        /// Replaced in the constructor by a child logger, so warnings from this class are grouped
        /// under its own runtime type name.
        /// </summary>
        ILogger log = null;

        public InteractionInternalConferenceInviteControlExtension(IUnityContainer container, IViewManager viewManager, ICommandManager commandManager, ILogger log)
            : base(container)
        {
            this.viewManager = viewManager;
            this.commandManager = commandManager;

            // Uses GetType rather than a fixed name, so a subclass logs under its own name.
            this.log = log.CreateChildLogger(this.GetType().Name);
            if (log.IsDebugEnabled) log.Debug(this.GetType().Name);
        }

        /// <summary>
        /// Returns false for any interaction, including null.
        /// </summary>
        public bool CanCreateInteractionControlNow(IInteraction interaction)
        {
            return false;
        }

        public bool CreateInteractionControl(IInteraction interaction, object context)
        {
            return false;
        }

        public void RemoveInteractionControl(IInteraction interaction, object context)
        {
        }

        public override ImageSource GetInteractionSilentMonitoringMediaIconRecorded(IInteraction interaction)
        {
            return null;
        }

        /// <summary>
        /// Delegates to the media-specific extension registered under the invite's MediaType.
        /// Non-invite interactions get null without touching the container.
        /// </summary>
        public ImageSource GetInteractionMediaIcon(IInteraction interaction, InteractionMediaIconSource source)
        {
            var intrInvite = interaction as IInteractionInternalConferenceInvite;
            if (intrInvite != null)
            {
                try
                {
                    // If nothing is registered for the name, Resolve throws, and the empty catch
                    // turns that into a null icon. Exceptions thrown by the delegate are swallowed
                    // the same way.
                    var intextIntConfInvite = container.Resolve<IInternalConferenceInviteControlExtension>(intrInvite.MediaType);
                    if (intextIntConfInvite != null)
                    {
                        return intextIntConfInvite.GetInteractionMediaIcon(interaction, source);
                    }
                }
                catch { }
            }
            return null;
        }

        public override ImageSource GetInteractionMediaResponceIcon(IInteraction interaction)
        {
            return null;
        }

        public ImageSource GetInteractionSilentMonitoringMediaIcon(IInteraction interaction)
        {
            return null;
        }

        /// <summary>
        /// Same resolve-and-forward pattern as GetInteractionMediaIcon, but it returns a
        /// System.Drawing icon.
        /// </summary>
        public Icon GetInteractionMediaDrawingIcon(IInteraction interaction)
        {

            var intrInvite = interaction as IInteractionInternalConferenceInvite;
            if (intrInvite != null)
            {
                try
                {
                    var intextIntConfInvite = container.Resolve<IInternalConferenceInviteControlExtension>(intrInvite.MediaType);
                    if (intextIntConfInvite != null)
                    {
                        return intextIntConfInvite.GetInteractionMediaDrawingIcon(interaction);
                    }
                }
                catch { }
            }
            return null;
        }

        /// <summary>
        /// The bundleParty argument is not consulted. The label depends only on the interaction's
        /// type, its enterprise interaction and its State.
        /// </summary>
        public string GetInteractionStateLabel(IInteraction interaction, BundleParty bundleParty)
        {

            string key = "";
            // A null interaction and an interaction of another type both read as "not connected"
            // rather than failing.
            if (interaction == null || !(interaction is IInteractionInternalConferenceInvite))
            {
                return LanguageDictionary.Current.Translate<string>("State.Interaction.NotConnected", "Text");
            }

            // An invite without a current enterprise interaction also shows "not connected",
            // whatever its State.
            if (interaction.EntrepriseInteractionCurrent == null)
            {
                return LanguageDictionary.Current.Translate<string>("State.Interaction.NotConnected", "Text");
            }


            // Several states share a key. Alerting and Offered both give Presented, and Joins
            // gives Connected like Accepted. Left and Preempted give Ended, and Cleared gives
            // Busy. Any state not listed falls to Unknown.
            switch (interaction.State)
            {
                case Torravan.Enterprise.Model.Interaction.InteractionStateType.Accepted:
                    key = "State.Interaction.Connected";
                    break;
                case Torravan.Enterprise.Model.Interaction.InteractionStateType.Alerting:
                case Torravan.Enterprise.Model.Interaction.InteractionStateType.Offered:
                    key = "State.Interaction.Presented";
                    break;
                case Torravan.Enterprise.Model.Interaction.InteractionStateType.HeldAlerting:
                case Torravan.Enterprise.Model.Interaction.InteractionStateType.HeldOffered:
                    key = "State.Interaction.HeldPresented";
                    break;
                case Torravan.Enterprise.Model.Interaction.InteractionStateType.Joins:
                    key = "State.Interaction.Connected";
                    break;
                case Torravan.Enterprise.Model.Interaction.InteractionStateType.Left:
                case Torravan.Enterprise.Model.Interaction.InteractionStateType.Preempted:
                    key = "State.Interaction.Ended";
                    break;
                case Torravan.Enterprise.Model.Interaction.InteractionStateType.Redirected:
                    key = "State.Interaction.Redirected";
                    break;
                case Torravan.Enterprise.Model.Interaction.InteractionStateType.Queued:
                    key = "State.Interaction.Queued";
                    break;
                case Torravan.Enterprise.Model.Interaction.InteractionStateType.Release:
                    key = "State.Interaction.Dropped";
                    break;
                case Torravan.Enterprise.Model.Interaction.InteractionStateType.Cleared:
                    key = "State.Interaction.Busy";
                    break;
                default:
                    key = "State.Interaction.Unknown";
                    break;
            }

            // Each key is looked up through the current language dictionary's "Text" entry, so the
            // label follows the active UI language.
            return LanguageDictionary.Current.Translate<string>(key, "Text");
        }

        public string BeforeCloseCommand
        {
            get
            {
                return null;
            }
        }

        public void UpdateCaseViewContextBeforeCreateCaseView(object context, IInteraction interaction)
        {
        }

        /// <summary>
        /// Returns a new empty list on every call rather than null, so callers can iterate the
        /// result without a null check.
        /// </summary>
        public IList<RequestedAction> RequestActions(string capacity, ActionTarget target, object context)
        {
            var requestedActions = new List<RequestedAction>();

            return requestedActions;
            
        }

        /// <summary>
        /// Creation of historic case data uses the base behaviour unchanged, with no per-media
        /// delegation.
        /// </summary>
        public override void InteractionCreateCaseDataHistoric(IInteraction interaction, IList<CaseData> caseData)
        {
            base.InteractionCreateCaseDataHistoric(interaction, caseData);
        }

        /// <summary>
        /// Gives the media-specific extension the first chance to update the historic case data and
        /// falls back to the base update only if it does not handle it.
        /// </summary>
        public override void InteractionUpdateCaseDataHistoric(IInteraction interaction, IList<CaseData> caseDatas)
        {
            var entrepriseInteraction = interaction.EntrepriseInteractionCurrent;
            var intr = interaction as IInteractionInternalConferenceInvite;
            // For a non-invite interaction, only a warning is logged, and the base update is
            // skipped as well.
            if (intr == null)
            {
                log.Warn("Could not update case data - interaction is not an IInteractionInternalConferenceInvite.");
                return;
            }

            // Stays true unless the delegate reports success. So a missing registration, a thrown
            // exception or a false return all lead to the default processing.
            var needDefaultProcess = true;
            try
            {
                var intextIntConfInvite = container.Resolve<IInternalConferenceInviteControlExtension>(intr.MediaType);
                if (intextIntConfInvite != null)
                {
                    // A true result means the delegate has fully handled caseDatas.
                    if (intextIntConfInvite.InteractionUpdateCaseDataHistoric(intr, caseDatas))
                    {
                        needDefaultProcess = false;
                    }
                }
            }
            catch { }

            if (needDefaultProcess)
            {
                base.InteractionUpdateCaseDataHistoric(interaction, caseDatas);
            }
        }

        /// <summary>
        /// Null rather than a list of media names.
        /// </summary>
        public IList<string> SupportedMedia
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// No close command name is exposed for these interactions.
        /// </summary>
        public string CloseInteractionCommand
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Like CloseInteractionCommand, this returns null.
        /// </summary>
        public string PossibleToCloseInteractionCommand
        {
            get
            {
                return null;
            }
        }
    }
}
