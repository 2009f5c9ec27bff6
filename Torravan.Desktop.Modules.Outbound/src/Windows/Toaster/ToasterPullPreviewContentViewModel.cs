/*
 * View model behind the pull-preview toaster content. The view's Create sets Interaction,
 * OutboundChain and OutboundRecord, and each setter raises PropertyChanged so bindings refresh.
 * The constructor looks up the accept and reject commands once, by name, from the command manager:
 * StartPreviewRecordOutbound and RejectOutboundChain. The view runs them with a dictionary built
 * from the chain and, for reject, also the record.
 */
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Enterprise.Model.Interaction;
using Microsoft.Practices.Unity;
using System.ComponentModel;
using System.Windows.Input;
using Torravan.Desktop.Modules.Outbound.Model.Interactions;
namespace Torravan.Desktop.Modules.Outbound.Windows.Toaster
{
    public class ToasterPullPreviewContentViewModel :
        IToasterPullPreviewContentViewModel
    {
        private readonly IUnityContainer container = null;

        #region constructor

        #region public

        public ToasterPullPreviewContentViewModel(IUnityContainer container, ICommandManager commandManager)
        {
            this.container = container;
            // Both commands are fixed at construction and cannot be replaced later, since their
            // setters are private.
            this.AcceptInteractionCommand = commandManager.GetChainOfCommandByName("StartPreviewRecordOutbound");
            this.RejectInteractionCommand = commandManager.GetChainOfCommandByName("RejectOutboundChain");
        }
        #endregion public
        #endregion constructor
        #region fields

        #region private

        private IChainRecord outboundChain = null;
        private IRecord outboundRecord = null;

        private IInteractionPullPreview interaction = null;
        #endregion private
        #endregion fields
        #region properties

        #region public

        public Model.Interactions.IInteractionPullPreview Interaction
        {
            get
            {
                return interaction;
            }
            set
            {
                // Interaction raises PropertyChanged only when the reference changes.
                // OutboundChain and OutboundRecord raise it on every set, even when the value is
                // the same.
                if (interaction != value)
                {
                    interaction = value;
                    OnPropertyChanged("Interaction");
                }
            }
        }

        /// <summary>
        /// Gets or sets the outbound chain.
        /// </summary>
        /// <value>
        /// The outbound chain.
        /// </value>
        public IChainRecord OutboundChain
        {
            get
            {
                return this.outboundChain;
            }
            set
            {
                this.outboundChain = value;
                this.OnPropertyChanged("OutboundChain");
            }
        }

        /// <summary>
        /// Gets or sets the outbound record.
        /// </summary>
        /// <value>
        /// The outbound record.
        /// </value>
        public IRecord OutboundRecord
        {
            get
            {
                return this.outboundRecord;
            }
            set
            {
                this.outboundRecord = value;
                this.OnPropertyChanged("OutboundRecord");
            }
        }

        /// <summary>
        /// Gets the accept interaction command.
        /// </summary>
        /// <value>
        /// The accept interaction command.
        /// </value>
        public ICommand AcceptInteractionCommand
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the reject interaction command.
        /// </summary>
        /// <value>
        /// The reject interaction command.
        /// </value>
        public ICommand RejectInteractionCommand
        {
            get;
            private set;
        }
        #endregion public

        #endregion properties


        #region INotifyPropertyChanged Members
        /// <summary>
        /// Implements PropertyChanged.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Notifies the property changed.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        private void OnPropertyChanged(string propertyName)
        {
            // With no subscriber there is nothing to notify, so raising the event is skipped.
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
