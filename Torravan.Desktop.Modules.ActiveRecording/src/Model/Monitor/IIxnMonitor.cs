/*
 * Defines the view and view model contracts for a per-interaction screen recording monitor. The
 * view holds its model. The model exposes the agent, the interaction and bundle it binds to, the
 * recording controller, and the command chains that drive screen recording.
 */
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Modules.Core.Model.Agents;
using System.ComponentModel;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.Windows.Views.Interactions.InteractionToolbar;
using Torravan.Desktop.Modules.ActiveRecording.Model.Control;


namespace Torravan.Desktop.Modules.ActiveRecording.Model.Monitor
{
    public interface IIxnMonitor : IView
    {
        IIxnMonitorViewModel Model { get; set; }
    }



    public interface IIxnMonitorViewModel : INotifyPropertyChanged,IButtonStyle
    {
        IAgent Agent { get; }
        IInteraction Interaction { get; set; }//used in binding
        IInteractionsBundle Bundle { get; set; } //used in binding
        /// <summary>
        /// Each action comes as a pair of command chains, one suffixed Ixn and one suffixed Sip, so
        /// the same model can drive both kinds of screen recording.
        /// </summary>
        IChainOfCommand StartRecordingIxnScreenCommand { get; }
        IChainOfCommand StartRecordingSipScreenCommand { get; }

        IChainOfCommand PauseRecordingIxnScreenCommand { get; }
        IChainOfCommand PauseRecordingSipScreenCommand { get; }

        IChainOfCommand ResumeRecordingIxnScreenCommand { get; }
        IChainOfCommand ResumeRecordingSipScreenCommand { get; }

        IChainOfCommand StopRecordingIxnScreenCommand { get; }
        IChainOfCommand StopRecordingSipScreenCommand { get; }

        bool IsScreenRecordingPermitted { get; }
        IActiveRecordingControl RecordingControl { get; }
        /// <summary>
        /// Integer state of screen recording for the bound interaction, read alongside
        /// RecordingControl.
        /// </summary>
        int RecordingStateScreen { get; }

        /// <summary>
        /// Load and Unload bracket the model's use, so each Load should be matched by one Unload on
        /// the same model.
        /// </summary>
        void Load();
        void Unload(); 
    }
}
