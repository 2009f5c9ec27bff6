/*
 * Contract for a named, ordered list of command elements that runs them either synchronously or
 * through a begin/end asynchronous pair, and that can also be bound as a WPF ICommand.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;

namespace Torravan.Desktop.Infrastructure.Commands
{
    public interface IChainOfCommand : ICommand
    {
        string Name { get; set; }
        IChainOfCommand Clone();
        IList<IElementOfCommand> Chain { get; }
        void Execute();
        void Execute(IDictionary<string, Object> commandParameters);

        IAsyncResult BeginExecute(AsyncCallback callBack, object context);
        IAsyncResult BeginExecute(IDictionary<string, Object> commandParameters, AsyncCallback callBack, object context);
        void EndExecute(IAsyncResult asyncResult);
    }
}
