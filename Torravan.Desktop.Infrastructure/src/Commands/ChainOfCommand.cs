/*
 * Runs an ordered list of command elements against one shared parameter dictionary. It stops at
 * the first element that returns true or throws, and reports progress 0 before the run and 100
 * after it. Execute(IDictionary) holds the whole run, and the parameterless, ICommand and
 * asynchronous entry points all end up there; the asynchronous ones run on a delegate worker
 * thread and are finished through EndExecute. The chain passes itself to each element as the
 * progress updater. Progress events are marshalled to the WPF dispatcher captured at construction
 * when one exists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Runtime.Remoting.Messaging;
using Torravan.Platform.Commons.Logging;
using Microsoft.Practices.Unity;
using System.Windows.Threading;
using System.Windows;
using System.Windows.Input;
using Torravan.Desktop.Infrastructure.DependencyInjection;

namespace Torravan.Desktop.Infrastructure.Commands
{
    internal class ChainOfCommand : IChainOfCommand, IProgressUpdater
    {
        /// <summary>
        /// Null when no WPF Application exists at construction; OnProgressed then raises events on
        /// whatever thread reports progress.
        /// </summary>
        private readonly Dispatcher dispatcher;
        private ILogger log;
        /// <summary>
        /// Live list returned by Chain; CommandManager fills it after construction, and Execute
        /// walks it in insertion order.
        /// </summary>
        private List<IElementOfCommand> chainOfcommand = new List<IElementOfCommand>();
 
        [InjectionConstructor]
        public ChainOfCommand()
        {
            if (Application.Current != null)
            {
                this.dispatcher = Application.Current.Dispatcher;
            }

            // The logger comes from the global container rather than from injection, so
            // ContainerAccessPoint.Container must already resolve ILogger before any chain is
            // constructed.
            log = ContainerAccessPoint.Container.Resolve<ILogger>().CreateChildLogger("ChainOfCommand");
        }

        public ChainOfCommand(IList<IElementOfCommand> chainOfcommand)
            : this()
        {

            // Copies the references into this chain's own list, so later changes to the source
            // list do not reach this chain, though the element objects themselves are shared.
            foreach (var element in chainOfcommand)
            {
                this.chainOfcommand.Add(element);
            }
        }

        public ChainOfCommand(IElementOfCommand initWithOneCommand)
            : this()
        {
            this.chainOfcommand.Add(initWithOneCommand);
        }

        #region IElementOfCommand Members

        /// <summary>
        /// The clone shares element instances with this chain but owns a separate list; Name is not
        /// copied, so the clone starts with a null Name.
        /// </summary>
        public virtual IChainOfCommand Clone()
        {
            return new ChainOfCommand(this.Chain);
        }

        /// <summary>
        /// Returns the internal list itself, not a copy, so adding or removing through it changes
        /// what Execute runs.
        /// </summary>
        public virtual  IList<IElementOfCommand> Chain
        {
            get { return chainOfcommand; }
        }

        public virtual void Execute()
        {
            Execute(null);
        }

        private delegate void ExecuteDelegate(IDictionary<string, Object> parameters);

        /// <summary>
        /// The same dictionary instance is handed to every element in turn, so values one element
        /// stores are visible to the next, and the caller's own dictionary is modified, including
        /// the ChainOfCommandName entry.
        /// </summary>
        public virtual void Execute(IDictionary<string, Object> parameters)
        {

            SetProgression(0.0);

            var log_buffer = new StringBuilder();
            // Snapshot of the keys seen at the previous step, used only by debug logging to report
            // which keys each element added or removed.
            IList<string> previousKeyList = null;

            DateTime now = DateTime.Now;
            if (log.IsInfoEnabled)
            {
                log_buffer.Append(String.Format("Start Execution of Chain of Command {0}", this.Name));
            }

            if (log.IsDebugEnabled && parameters != null)
            {
                // At debug level the incoming keys become the first snapshot, so keys the caller
                // supplied are not later reported as Added.
                previousKeyList = parameters.Keys.ToList();

                foreach (var pair in parameters.Keys)
                {
                    log_buffer.AppendLine(String.Format("\t\t{0}", pair));
                }
            }

            if (log.IsDebugEnabled)
            {
                log.Debug(log_buffer.ToString());
            }
            else if (log.IsInfoEnabled)
            {
                log.Info(log_buffer.ToString());
            }

            try
            {
                foreach (IElementOfCommand element in chainOfcommand)
                {
                    try
                    {
                        // A null argument is replaced only once, before the first element, so all
                        // elements share the same new dictionary.
                        if (parameters == null)
                        {
                            parameters = new Dictionary<string,object>();
                        }
                        // Rewritten before every element, so a change made by one element is
                        // undone for the next; this key is also excluded from the Added report.
                        parameters["ChainOfCommandName"] = this.Name;
                        if (log.IsInfoEnabled)
                        {
                            log_buffer = new StringBuilder();
                            log_buffer.Append(String.Format("Execute of Chain of Command {0} -> Name:{2} Type:{1} ", this.Name, element.GetType(), element.Name));
                            if (log.IsDebugEnabled)
                            {
                                bool displayOnce = false;
                                // Diffs the current keys against the snapshot: unseen keys are
                                // reported as Added and matched keys are struck off the snapshot,
                                // so whatever is left afterwards was removed. Example: snapshot
                                // {A, B, ChainOfCommandName} and current {A, C,
                                // ChainOfCommandName} give C Added, then B Suppressed.
                                foreach (var p in parameters.Keys)
                                {
                                    if (previousKeyList != null)
                                    {
                                        if (!previousKeyList.Contains(p))
                                        {
                                            if (p != "ChainOfCommandName")
                                            {
                                                if (!displayOnce)
                                                {
                                                    log_buffer.AppendLine("\n\tParameters:");
                                                    displayOnce = true;
                                                }
                                                log_buffer.AppendLine(String.Format("\t\t{0} \t[Added]", p));
                                            }
                                        }
                                        else
                                        {
                                            previousKeyList.Remove(p);
                                        }
                                    }
                                    else
                                    {
                                        if (p != "ChainOfCommandName")
                                        {
                                            if (!displayOnce)
                                            {
                                                log_buffer.AppendLine("\n\tParameters:");
                                                displayOnce = true;
                                            }
                                            log_buffer.AppendLine(String.Format("\t\t{0} \t[Added]", p));
                                        }
                                    }
                                }
                                if (previousKeyList != null)
                                {
                                    foreach (var p in previousKeyList)
                                    {
                                        if (!displayOnce)
                                        {
                                            log_buffer.AppendLine("\n\tParameters:");
                                            displayOnce = true;
                                        }
                                        log_buffer.AppendLine(String.Format("\t\t{0} \t[Suppressed]", p));
                                    }
                                }
                                // Re-snapshot after reporting so the next element's diff is
                                // relative to this step.
                                previousKeyList = parameters.Keys.ToList();
                            }
                            if (log.IsDebugEnabled)
                            {
                                log.Debug(log_buffer.ToString());
                            }
                            else
                            {
                                log.Info(log_buffer.ToString());
                            }
                        }
                        // True means the element has handled the command, and the remaining
                        // elements are skipped.
                        if (element.Execute(parameters, this))
                        {
                            break;
                        }
                    }
                    catch (Exception ex)
                    {
                        // Something really bad happen. Skip the rest of the chain of commmand.
                        log.ErrorFormat("Error while executing the chain of command '{2}' command '{0}': {1}", new object[] { element.Name, ex.ToString(), this.Name });
                        // Element failures do not propagate, so Execute returns normally and
                        // EndExecute rethrows nothing for them.
                        break;
                    }

                }
            }
            finally
            {
                // Runs on every exit from the loop, so listeners that saw 0 also get a final 100.
                SetProgression(100.0);

                if (log.IsInfoEnabled)
                {
                    TimeSpan diff = DateTime.Now - now;
                    // Elapsed wall-clock time from DateTime.Now, printed as milliseconds with
                    // three decimals in a field eight characters wide.
                    log.Info(String.Format("End of Execution of Chain of Command {0} ({1,8:F3} ms)", this.Name, diff.TotalMilliseconds));
                }

                if (previousKeyList != null)
                {
                    previousKeyList.Clear();
                }
            }
        }

        private delegate void ExecuteObjectDelegate(object parameters);

        public virtual IAsyncResult BeginExecute(AsyncCallback callBack, object context)
        {
            return BeginExecute(null, callBack, context);
        }

        /// <summary>
        /// Runs Execute(IDictionary) on a thread-pool thread through the delegate's BeginInvoke; a
        /// null context is replaced by a new object, so AsyncState is never null.
        /// </summary>
        public virtual IAsyncResult BeginExecute(IDictionary<string, Object> parameters, AsyncCallback callBack, object context)
        {
            ExecuteDelegate executeDelegate = new ExecuteDelegate(Execute);
            return executeDelegate.BeginInvoke(parameters, callBack, context == null ? new object() : context);
        }

        public virtual IAsyncResult BeginExecute(object parameter, AsyncCallback callBack, object context)
        {
            // Binds to the Execute(object) overload, so a non-dictionary parameter is wrapped
            // under CommandParameter on the worker thread.
            ExecuteObjectDelegate executeDelegate = new ExecuteObjectDelegate(Execute);
            return executeDelegate.BeginInvoke(parameter, callBack, context == null ? new object() : context);
        }

        /// <summary>
        /// Matches the delegate type that started the call and calls its EndInvoke, which waits for
        /// completion and rethrows any exception thrown by Execute; results that are not a delegate
        /// AsyncResult of either type return at once without waiting.
        /// </summary>
        public virtual void EndExecute(IAsyncResult asyncResult)
        {
            AsyncResult res = asyncResult as AsyncResult;
            if (res != null)
            {
                var handler = res.AsyncDelegate as ExecuteDelegate;
                if (handler != null)
                {
                    handler.EndInvoke(asyncResult);
                    return;
                }

                var objectHandler = res.AsyncDelegate as ExecuteObjectDelegate;
                if (objectHandler != null)
                {
                    objectHandler.EndInvoke(asyncResult);
                }
            }
        }

        #endregion

        #region ICommand Members

        public string Name { get; set; }

        public virtual bool CanExecute(object parameter)
        {
            // Supposing chain of command are always executable
            return true;
        }

        public virtual event EventHandler CanExecuteChanged;

        /// <summary>
        /// Entry point for WPF command bindings: a dictionary argument is used as is, any other
        /// non-null value is stored under CommandParameter, and null yields an empty dictionary.
        /// Example: Execute("x") runs the chain with {CommandParameter: "x"}.
        /// </summary>
        public virtual void Execute(object parameters)
        {
            var param = (parameters as IDictionary<string, Object>);
            if (param == null)
            {
                param = new Dictionary<string, object>();
                if (parameters != null)
                {
                    param.Add("CommandParameter", parameters);
                }
            }
            Execute(param);
        }

        #endregion

        #region IProgressUpdater Members

        public virtual double ProgressPercentage { get; private set; }

        public virtual string ProgressMessage { get; private set; }

        public virtual void SetProgression(double progressPercentage)
        {
            SetProgression(progressPercentage, null);
        }

        public virtual void SetProgression(double progressPercentage, string progressMessage)
        {
            // Stores both values, which sets the message to null when none is given, then raises
            // the event carrying those same values.
            OnProgressed(this, new ProgressEventArgs(this.ProgressPercentage = progressPercentage, this.ProgressMessage = progressMessage));
        }

        public virtual event EventHandler<ProgressEventArgs> Progressed;

        protected virtual void OnProgressed(object sender, ProgressEventArgs e)
        {
            // Off the dispatcher thread the call is queued asynchronously and returns at once; the
            // queued call comes back into this method on the dispatcher thread and raises
            // Progressed there.
            if (dispatcher != null && !dispatcher.CheckAccess())
            {
                dispatcher.BeginInvoke(DispatcherPriority.Normal, new EventHandler<ProgressEventArgs>(OnProgressed), sender, new object[] { e });
            }
            else
            {
                if (Progressed != null)
                {
                    Progressed(sender, e);
                }
            }
        }

        #endregion

    }
}
