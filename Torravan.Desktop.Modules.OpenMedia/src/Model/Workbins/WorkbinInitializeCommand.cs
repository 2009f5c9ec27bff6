/*
 * Command element that initializes the workbins collection registered in the container under
 * "WorkbinsCollection". It reports the outcome as the string "True" or "False" in the
 * "ReturnCommandValue" parameter. The constructor resolves a logger and the collection, and
 * Execute resolves the collection again before calling Initialize.
 */
using System.Collections.Generic;
using Torravan.Desktop.Modules.OpenMedia.Model.Workbins;
using Torravan.Platform.Commons.Logging;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Infrastructure.Commands;

namespace Torravan.Desktop.Modules.OpenMedia.Model.Workbins
{
    /// <summary>
    /// Declares the "ReturnCommandValue" string parameter that Execute writes.
    /// </summary>
    [ElementOfCommand(parameters = "ReturnCommandValue: System.String")]
    class WorkbinInitializeCommand : IElementOfCommand{

        protected readonly IUnityContainer container;
        protected ILogger log;
        protected IWorkbinsCollection Workbins;

        /// <summary>
        /// Initializes a new instance of the <see cref="WorkbinInitializeCommand"/> class.
        /// </summary>
        public WorkbinInitializeCommand(IUnityContainer container)
        {
            this.container = container;
            log = container.Resolve<ILogger>();
            log = log.CreateChildLogger("WorkbinCommand");
            Workbins = container.Resolve<IWorkbinsCollection>("WorkbinsCollection");
        }


        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        public virtual string Name { get; set; }


        /// <summary>
        /// Executes the specified parameters.
        /// </summary>
        /// <param name="parameters">The parameters.</param>
        /// <returns></returns>
        public virtual bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
        {
            log.Info("Execute WorkbinInitializeCommand");
            try
            {
                // Resolving on each run picks up whatever instance the container holds for that
                // name at execution time.
                Workbins = container.Resolve<IWorkbinsCollection>("WorkbinsCollection");
                // Set to "True" before Initialize, so an exception thrown by Initialize is caught
                // below and replaces the value with "False".
                parameters["ReturnCommandValue"] = true.ToString();
                Workbins.Initialize();
            }
            catch(System.Exception ex)
            {
                log.Error("Workwins Initialization Exception:", ex);
                parameters["ReturnCommandValue"] = false.ToString();
            }
            // The outcome is carried only by "ReturnCommandValue"; the method returns false on
            // both paths.
            return false;
        }

    }
}
