/*
 * Wraps one IInteraction for display. Header text is derived from the interaction's type, and
 * CloseInteractionCommand asks the interaction manager to close that interaction by its id.
 * Interaction must be assigned before Header is read or the command runs, since both dereference
 * it. The members are virtual and the interaction and manager fields are protected, so derived
 * view models can fill in the empty Load and Unload hooks and reuse the state.
 */
using System;
using System.ComponentModel;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Infrastructure.Commands;
using Microsoft.Practices.Unity;
using System.Windows.Input;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Composite.Wpf.Commands;

namespace Torravan.Desktop.Modules.Windows.Interactions
{
    internal class InteractionViewModel : IInteractionViewModel, INotifyPropertyChanged
    {
        #region Attributes

        private DelegateCommand<object> closeInteractionCommand;
        protected IInteraction interaction;
        private readonly IAgent agent;
        private readonly IEventAggregator eventAggregator;
        private readonly IUnityContainer container;
        protected IInteractionManager interactionManager;

        #endregion

        #region Construction
        /// <summary>
        /// Constructs an interaction view model.
        /// </summary>
        /// <param name="container">The bootstrap class.</param>
        /// <param name="interactionManager">The interaction manager.</param>
        /// <param name="agent">The agent model.</param>
        public InteractionViewModel(IUnityContainer container, IInteractionManager interactionManager, IAgent agent)
        {
            this.container = container;
            this.interactionManager = interactionManager;
            this.agent = agent;

            // The event aggregator is resolved from the container here rather than passed in like
            // the other dependencies.
            this.eventAggregator = container.Resolve<IEventAggregator>(); 

            // The command is created once with only an execute delegate, so it always reports that
            // it can execute.
            this.closeInteractionCommand = new DelegateCommand<object>(this.CloseInteractionCommandHandler);
        }

        #endregion Construction

        #region Properties

        /// <summary>
        /// Gets the agent value.
        /// </summary>
        virtual public IAgent Agent
        {
            get
            {
                return this.agent;
            }
        }

        /// <summary>
        /// Gets the close command.
        /// </summary>
        public virtual ICommand CloseInteractionCommand
        {
            get
            {
                return this.closeInteractionCommand;
            }
        }

        public virtual IInteraction Interaction 
        {
            get { return this.interaction; }
            set 
            {
                // Only assigning a different instance raises Interaction.
                if (this.interaction != value)
                {
                    this.interaction = value;
                    this.OnPropertyChanged("Interaction");
                }
            } 
        }
        #endregion Properties

        #region Member Methods
        
        /// <summary>
        /// Declares the Property Changed event handler type
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Called when [property changed].
        /// </summary>
        /// <param name="info">The info.</param>
        protected void OnPropertyChanged(string info)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }
        #endregion Member Methods

        /// <summary>
        /// Manages the header for the interaction.
        /// </summary>
        virtual public string Header 
        {
            get 
            {
	            // Type names are compared exactly and case-sensitively. Both email directions show
	            // E-mail, InteractionVoice shows Phone Call, and any other type string falls back
	            // to the raw InteractionId.
	            if (this.Interaction.Type == "InteractionInboundEmail" || Interaction.Type == "InteractionOutboundEmail")
                {
                	return "E-mail";
                }
                
                if (this.Interaction.Type == "InteractionVoice")
                {
                    return "Phone Call";
                }
                 
                return this.Interaction.InteractionId;
            } 
        }

        /// <summary>
        /// Loads this instance.
        /// </summary>
        public virtual void Load()
        {
        }

        /// <summary>
        /// Unloads this instance.
        /// </summary>
        public virtual void Unload()
        {
        }

        /// <summary>
        /// Closes the interaction view.
        /// </summary>
        /// <param name="parameter"></param>
        private void CloseInteractionCommandHandler(object parameter)
        {
            // The command parameter is ignored. The id comes from whichever Interaction is current
            // when the command executes.
            this.interactionManager.CloseInteraction(Interaction.InteractionId);    
        }
    }
}
