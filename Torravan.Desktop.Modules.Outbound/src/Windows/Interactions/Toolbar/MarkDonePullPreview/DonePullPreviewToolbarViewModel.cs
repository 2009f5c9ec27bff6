/*
 * View model for the pull-preview Mark Done toolbar, holding the current interaction, its bundle
 * and the button style, and exposing localized tooltips and names for the buttons. Setting
 * Interaction looks up the matching bundle through the interaction manager. Each setter raises
 * PropertyChanged only when the value actually changes. The text properties are rebuilt on every
 * read from the language dictionary and the configured shortcuts, and they raise no change
 * notification.
 */
#region Using Directives
using System;
using System.ComponentModel;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Outbound.Model.Interactions;
using Torravan.Desktop.Modules.Windows.Views.Interactions.InteractionToolbar;
using Torravan.Desktop.WPFCommon;
using Torravan.Desktop.WPFCommon.Controls;
using Tomers.WPF.Localization;
using Torravan.Platform.Commons.Logging;
using Torravan.Desktop.Modules.Outbound.Windows.Interactions;
#endregion

namespace Torravan.Desktop.Modules.Outbound.Windows.Interactions.Toolbar.MarkDonePullPreview
{
    public class DonePullPreviewToolbarViewModel
        : IDonePullPreviewToolbarViewModel
    {
        /// <summary>
        /// Backing field for Interaction; it is changed only through the setter, so the bundle
        /// lookup runs.
        /// </summary>
        private IInteraction interaction;
        private IInteractionsBundle bundle;
        private readonly ILogger log;
        private readonly IInteractionManager interactionManager;
        private ButtonStyle buttonStyle;

        #region Constructors
        /// <summary>
        /// The IsDebugEnabled flag of the log that was passed in, not of the child logger, decides
        /// whether the construction message is written.
        /// </summary>
        public DonePullPreviewToolbarViewModel(ILogger log, IInteractionManager interactionManager)
        {
            this.log = log.CreateChildLogger("DonePullPreviewToolbarViewModel");
            this.interactionManager = interactionManager;
            if (log.IsDebugEnabled)
            {
                this.log.Debug("DonePullPreviewToolbarViewModel()");
            }
        }
        #endregion

        public IInteraction Interaction
        {
            get { return interaction; }
            set
            {
                // Reference comparison: assigning the same interaction again neither refreshes
                // Bundle nor notifies listeners.
                if (interaction != value)
                {
                    interaction = value;
                    // A null interaction, or one with an empty InteractionId, leaves Bundle as it
                    // was for the previous interaction.
                    if (interaction != null && !string.IsNullOrEmpty(interaction.InteractionId))
                    {
                        // Bundle is assigned before Interaction is announced, so listeners
                        // reacting to Interaction already see the matching Bundle.
                        Bundle = interactionManager.GetBundleById(interaction.BundleId);
                    }
                    OnPropertyChanged("Interaction");
                }
            }
        }

        public IInteractionsBundle Bundle
        {
            get { return bundle; }
            set
            {
                if (bundle != value)
                {
                    bundle = value;
                    OnPropertyChanged("Bundle");
                }
            }
        }

        public ButtonStyle ButtonStyle
        {
            get { return this.buttonStyle; }
            set
            {
                // Notifies only when the new style differs from the stored one.
                if (this.buttonStyle != value)
                {
                    this.buttonStyle = value;
                    this.OnPropertyChanged("ButtonStyle");
                }
            }
        }

        public string ToolTipInteractionPullPreviewMarkDone
        {
            // Translates the ToolTip entry of the Done key, with Mark Done {0} as the default
            // text, and fills {0} with the converter's text for the Mark Done shortcut option.
            get { return String.Format((string)LanguageDictionary.Current.Translate("Outbound.PreviewOutbound.Done", "ToolTip", "Mark Done {0}", typeof(string)), new ShortcutToStringConverter().Convert(OutboundOptions.Default.ShortcutInteractionPreviewMarkDone, null, null, null)); }
        }

        public string PropertiesNameInteractionPullPreviewMarkDone
        {
            // Same key and shortcut as the tooltip above, but reads the Name entry.
            get { return String.Format((string)LanguageDictionary.Current.Translate("Outbound.PreviewOutbound.Done", "Name", "Mark Done {0}", typeof(string)), new ShortcutToStringConverter().Convert(OutboundOptions.Default.ShortcutInteractionPreviewMarkDone, null, null, null)); }
        }

        public string ToolTipInteractionPullPreviewMarkDoneAndGetNext
        {
            // Uses the separate Mark Done and Get Next shortcut option in place of the Mark Done
            // one.
            get { return String.Format((string)LanguageDictionary.Current.Translate("Outbound.PreviewOutbound.MarkDoneAndGetNextRecord", "ToolTip", "Mark done and get the next available outbound record {0}", typeof(string)), new ShortcutToStringConverter().Convert(OutboundOptions.Default.ShortcutInteractionPreviewMarkDoneAndGetNext, null, null, null)); }
        }

        public string PropertiesNameInteractionPullPreviewMarkDoneAndGetNext
        {
            get { return String.Format((string)LanguageDictionary.Current.Translate("Outbound.PreviewOutbound.MarkDoneAndGetNextRecord", "Name", "Mark done and get the next available outbound record {0}", typeof(string)), new ShortcutToStringConverter().Convert(OutboundOptions.Default.ShortcutInteractionPreviewMarkDoneAndGetNext, null, null, null)); }
        }

        public string ToolTipPullPreviewMarkDone
        {
            // Shares the Mark Done shortcut with ToolTipInteractionPullPreviewMarkDone but uses
            // the MarkDoneAndStop text.
            get { return String.Format((string)LanguageDictionary.Current.Translate("Outbound.PreviewOutbound.MarkDoneAndStop", "ToolTip", "Mark done and stop receiving preview record {0}", typeof(string)), new ShortcutToStringConverter().Convert(OutboundOptions.Default.ShortcutInteractionPreviewMarkDone, null, null, null)); }
        }

        public string PropertiesNamePullPreviewMarkDone
        {
            get { return String.Format((string)LanguageDictionary.Current.Translate("Outbound.PreviewOutbound.MarkDoneAndStop", "Name", "Mark done and stop receiving preview record {0}", typeof(string)), new ShortcutToStringConverter().Convert(OutboundOptions.Default.ShortcutInteractionPreviewMarkDone, null, null, null)); }
        }

        #region PropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Does nothing when no handler is attached.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion
    }
}
