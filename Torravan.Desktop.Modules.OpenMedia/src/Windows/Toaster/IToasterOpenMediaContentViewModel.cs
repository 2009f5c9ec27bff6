/*
 * A toaster content view model that raises property change notifications. It exposes a read-only
 * interaction and information text and looks up commands by string name. An auto-answer countdown
 * is kept as a flag plus remaining time.
 */
using System;
using System.ComponentModel;
using System.Windows;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.Core.Model.Interactions;

namespace Torravan.Desktop.Modules.OpenMedia.Windows.Toaster
{
    public interface IToasterOpenMediaContentViewModel : INotifyPropertyChanged
    {
        IInteraction Interaction
        {
            get;
        }

        /// <summary>
        /// Commands are looked up by string name, so a misspelt name is not caught at compile time.
        /// </summary>
        IChainOfCommand Command(string command);

        bool CanUseCommand(string command);
        string InformationText
        {
            get;
        }
        bool IsAwaitingAutoAnswerTimer
        {
            get;
            set;
        }
        TimeSpan AutoAnswerTimeLeft
        {
            get;
            set;
        }
        void Initialize(IInteraction interaction );
        void Release();
    }
}
