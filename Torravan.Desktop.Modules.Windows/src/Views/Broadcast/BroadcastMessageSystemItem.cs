using Torravan.Desktop.Modules.Core.Model.Broadcast;
using Torravan.Desktop.Infrastructure.Configuration;
using System.ComponentModel;
using Tomers.WPF.Localization;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure;

namespace Torravan.Desktop.Modules.Windows.Views.Broadcast
{
    /// <summary>
    /// Represents the system broadcast item.
    /// </summary>
    internal class BroadcastMessageSystemItem : BroadcastMessageItem, IBroadcastMessageSystemItem
    {
        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="BroadcastMessageSystemItem"/> class.
        /// </summary>
        /// <param name="configManager">The config manager.</param>
        public BroadcastMessageSystemItem(IConfigManager configManager) : base(configManager)
        {
        }

        #endregion

        /// <summary>
        /// Handles the PropertyChanged event of the Instance control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.ComponentModel.PropertyChangedEventArgs"/> instance containing the event data.</param>
        protected override void Instance_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Sender and Subject are also translated on read here, so they are raised alongside
            // the base's localized properties.
            base.Instance_PropertyChanged(sender, e);
            OnPropertyChanged("Subject");
            OnPropertyChanged("Sender");
        }

        /// <summary>
        /// Gets or sets Sender.
        /// </summary>
        public override string Sender
        {
            get
            {
                // Sender is translated from SenderKey and SenderTarget on every read. When the
                // translation is null, the key itself is shown, and the value stored through the
                // setter is never returned.
                string s = LanguageDictionary.Current.TranslateFormat(SenderKey, SenderTarget);
                if (s == null)
                    s = SenderKey;
                return s;
            }

            set
            {
                // Stores the value and raises Sender through the base setter, but reads still go
                // through SenderKey.
                base.Sender = value;
            }
        }

        /// <summary>
        /// Gets or sets Subject.
        /// </summary>
        public override string Subject
        {
            get
            {
                // SubjectParameters are passed as format arguments to the translated subject. As
                // with Sender, a null translation falls back to the key.
                string s = LanguageDictionary.Current.TranslateFormat(SubjectKey, SubjectTarget, SubjectParameters);
                if (s == null)
                    s = SubjectKey;
                return s;
            }

            set
            {
                base.Subject = value;
            }
        }

        /// <summary>
        /// Gets or sets the sender key.
        /// </summary>
        /// <value>The sender key.</value>
        public string SenderKey { get; set; }

        /// <summary>
        /// Gets or sets the sender target.
        /// </summary>
        /// <value>The sender target.</value>
        public string SenderTarget { get; set; }

        /// <summary>
        /// Gets or sets the subject key.
        /// </summary>
        /// <value>The subject key.</value>
        public string SubjectKey { get; set; }

        /// <summary>
        /// Gets or sets the subject target.
        /// </summary>
        /// <value>The subject target.</value>
        public string SubjectTarget { get; set; }

        /// <summary>
        /// Gets or sets the subject parameters.
        /// </summary>
        /// <value>The subject parameters.</value>
        public object[] SubjectParameters { get; set; }
    }
}
