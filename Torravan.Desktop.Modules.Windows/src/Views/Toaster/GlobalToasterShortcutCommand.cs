/*
 * A command that resolves a logger, the command manager, the toaster controller and the toaster
 * interaction extensions from the Unity container when it is constructed. In this class it only
 * logs. CanExecute always returns false, so a bound WPF command source stays disabled, and Execute
 * does nothing beyond logging. Its members are virtual and its fields protected, so a derived
 * class can use the resolved services and override both methods.
 */
using System;
using System.Windows.Input;

using Microsoft.Practices.Unity;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Platform.Commons.Logging;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Torravan.Desktop.Modules.Windows.Views.Toaster
{
    class GlobalToasterShortcutCommand : ICommand
    {
        #region Filelds

        protected readonly IUnityContainer container;
        protected readonly ILogger log;
        protected readonly ICommandManager commandManager;
        protected readonly IToasterController toasterController;
        protected List<IToasterControllerInteractionExtension> toasterControllerInteractionExtensions = new List<IToasterControllerInteractionExtension>();

        #endregion

        #region Constructor

        public GlobalToasterShortcutCommand(IUnityContainer container)
        {
            this.container = container;
            this.log = container.Resolve<ILogger>();
            // Replaces the resolved logger with a named child logger. This is allowed despite
            // readonly because it happens in the constructor.
            log = log.CreateChildLogger("ToasterGlobalShortcutCommand");
            this.commandManager = container.Resolve<ICommandManager>();
            this.toasterController = container.Resolve<IToasterController>();
            // Unity's ResolveAll returns only registrations made with a name, so an extension
            // registered without one is not in this list.
            this.toasterControllerInteractionExtensions.AddRange(container.ResolveAll<IToasterControllerInteractionExtension>());
        }

        #endregion

        #region ICommand implementation

        public virtual bool CanExecute(object parameter)
        {
            log.Debug("CanExecute");
            return false;
        }
        public virtual event EventHandler CanExecuteChanged;

        public virtual void Execute(object parameter)
        {
            log.Debug("Execute");
        }
        #endregion
    }
}
