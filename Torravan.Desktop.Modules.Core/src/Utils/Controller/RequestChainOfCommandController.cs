/*
 * Runs a chain of command at most once per id, so that concurrent or repeated callers with the
 * same id share one execution and read results from its shared parameter dictionary. Each Request
 * is kept in a dictionary keyed by id, guarded by the dictionary's SyncRoot. Each Request also has
 * its own lock, so only callers for the same id wait on one another. Later callers get the first
 * caller's command and parameters, not their own. RemoveReference drops the entry, so the next
 * call with that id executes again.
 */
using System.Collections;
using System.Collections.Generic;
using Torravan.Platform.Commons.Logging;
using Torravan.Desktop.Infrastructure.Commands;
using Microsoft.Practices.Unity;

namespace Torravan.Desktop.Modules.Core.Utils.Controller
{
    internal class RequestChainOfCommandController : IRequestChainOfCommandController
    {
        private readonly ILogger log;

        private readonly IUnityContainer container;

        /// <summary>
        /// Maps each id to the first Request registered for it; entries stay until RemoveReference
        /// removes them.
        /// </summary>
        private IDictionary<string, Request> requestsInProgress = null;

        /// <summary>
        /// IsExcecuted becomes true only after Execute returns, and Lock is the per-id monitor that
        /// serializes execution.
        /// </summary>
        class Request
        {
            public IChainOfCommand Command { get; set; }

            public IDictionary<string, object> Parameters { get; set; }

            public bool IsExcecuted { get; set; }

            public object Lock { get; set; }
        }

        public RequestChainOfCommandController(ILogger log, IUnityContainer container)
        {
            this.log = log.CreateChildLogger("RCCController");
            this.container = container; 
            this.requestsInProgress = new Dictionary<string, Request>();
        }

        /// <summary>
        /// <see cref="IRequestChainOfCommandController.ExecuteChainOfCommand"/> 
        /// </summary>
        public IDictionary<string, object> ExecuteChainOfCommand(string id
            , IChainOfCommand command
            , IDictionary<string, object> parameters
            , IList<string> resultParameters)
        {
            if (command == null)
            {
                log.WarnFormat("The Command is null for Id:'{0}'", id);
                return null;
            }

            if (id == null)
            {
                log.WarnFormat("The id is null for Command '{0}'", command.Name);
                return null;
            }

            Request request = null;
            // The global lock covers only the lookup or insert, so the possibly long Execute below
            // runs outside it and different ids never block each other.
            lock (((ICollection)requestsInProgress).SyncRoot)
            {
                if (!requestsInProgress.ContainsKey(id))
                {
                    if (log.IsDebugEnabled)
                    {
                        log.DebugFormat("Add Command '{0}' for Id:'{1}'"
                            , command.Name
                            , id);
                    }

                    // The first caller's command and parameters become the shared state for this
                    // id; parameters passed by later callers are ignored.
                    request = new Request
                        {
                             Command = command
                            ,Parameters = parameters
                            ,Lock = new object()
                        };
                    requestsInProgress[id] = request;
                }
                else
                {
                    request = requestsInProgress[id];
                }
            }

            // A second caller for the same id blocks here until the first finishes, then sees
            // IsExcecuted set and skips. If Execute throws, the flag stays false and the exception
            // propagates, so the next caller runs the command again.
            lock(request.Lock)
            {
                if (!request.IsExcecuted)
                {
                    if (log.IsDebugEnabled)
                    {
                        log.DebugFormat("Execute Command '{0}' for Id:'{1}'"
                            , command.Name
                            , id);
                    }
                    request.Command.Execute(request.Parameters);
                    if (log.IsDebugEnabled)
                    {
                        log.DebugFormat("Executed Command '{0}' for Id:'{1}'"
                            , command.Name
                            , id);
                    }

                    request.IsExcecuted = true;
                }
            }

            IDictionary<string, object> resultParameterList = null;
            // Commands are compared only by Name, and only after the stored command has run, so a
            // caller with a mismatching command still triggers execution but receives null.
            if (request.Command.Name != command.Name)
            {
                log.ErrorFormat("For same Id:'{0}' two different commands Command[R]:'{1}' Command[A]:'{2}'"
                    , id
                    , request.Command.Name
                    , command.Name);
                return resultParameterList;
            }

            // Values are read from the shared Parameters, which the command may have filled during
            // Execute. Only requested keys that are present are copied, and null is returned when
            // none match. For example, if ["a","b"] is requested and only "a" exists, the result
            // holds just "a".
            if (resultParameters != null)
            {
                foreach (string key in resultParameters)
                {
                    if (request.Parameters.ContainsKey(key))
                    {
                        if (resultParameterList == null)
                        {
                            resultParameterList = new Dictionary<string, object>();
                        }

                        resultParameterList[key] = request.Parameters[key];
                    }
                }
            }

            return resultParameterList;
        }

        /// <summary>
        /// <see cref="IRequestChainOfCommandController.RemoveReference"/> 
        /// </summary>
        public void RemoveReference(string id)
        {
            if (id == null)
            {
                return;
            }

            Request request = null;
            lock (((ICollection)requestsInProgress).SyncRoot)
            {
                if (requestsInProgress.ContainsKey(id))
                {
                    if (log.IsDebugEnabled)
                    {
                        log.DebugFormat("Remove Id:'{0}'"
                            , id);
                    }

                    request = requestsInProgress[id];
                    requestsInProgress.Remove(id);
                }
            }

            // Clearing happens outside the lock and empties the same dictionary instance the first
            // caller passed in, so that caller's dictionary is emptied too.
            if (request != null && request.Parameters != null)
            {
                request.Parameters.Clear();
            }
        }
    }
}
