using System;
using System.Collections.Generic;

namespace Torravan.Desktop.Infrastructure.Commands
{
    /// <summary>
    /// Chains of command by name: the activators registered under a name, and the chain built from
    /// them on first request.
    /// </summary>
    public interface ICommandManager
    {
        IDictionary<string, IList<CommandActivator>> CommandsByName { get; }
        void AddCommandToChainOfCommand(string commandName, IList<CommandActivator> elementsOfCommandType);
        void InsertCommandToChainOfCommandAfter(string commandName, string afterElementOfCommandName, IList<CommandActivator> elementsOfCommandType);
        void InsertCommandToChainOfCommandBefore(string commandName, string beforeElementOfCommandName, IList<CommandActivator> elementsOfCommandType);
        IChainOfCommand CreateChainOfCommandByName(string commandName);
        IChainOfCommand GetChainOfCommandByName(string commandName);
        IChainOfCommand RemoveChainOfCommandByName(string commandName);
        void DumpToLog();
    }

    /// <summary>
    /// One step of a chain. Execute returns true to stop the chain after this step.
    /// </summary>
    public interface IElementOfCommand
    {
        string Name { get; set; }
        bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater);
    }

    public interface IProgressUpdater
    {
        double ProgressPercentage { get; }
        string ProgressMessage { get; }
        void SetProgression(double progressPercentage);
        void SetProgression(double progressPercentage, string progressMessage);
        event EventHandler<ProgressEventArgs> Progressed;
    }
}
