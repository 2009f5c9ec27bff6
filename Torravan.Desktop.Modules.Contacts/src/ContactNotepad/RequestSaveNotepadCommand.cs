/*
 * Runs as a link in a command chain, with its expected parameters declared in the attribute. It
 * saves the notepad attached to an interaction. When no notepad is attached, it updates silently
 * monitored outbound email interactions through IContactHistoric instead. It always returns false,
 * so the chain continues after it.
 */
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.Contacts;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Windows.Common;
using Torravan.Desktop.Modules.Windows.Event;
using Torravan.Desktop.Modules.Windows.Interactions;
using Torravan.Desktop.Modules.Windows.IWMessageBox;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Logging;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Unity;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Threading;

namespace Torravan.Desktop.Modules.Contacts.ContactNotepad
{
  [ElementOfCommand(parameters = @"CommandParameter: Torravan.Desktop.Modules.Core.Model.Interactions.IInteraction|
                NotepadViewModel: Torravan.Desktop.Modules.Windows.Interactions.INotepadViewModel")]
  class RequestSaveNotepadCommand : IElementOfCommand
  {
    protected readonly IUnityContainer container;
    protected ILogger log;

    public RequestSaveNotepadCommand(IUnityContainer container)
    {
      this.container = container;

      this.log = container.Resolve<ILogger>();
      this.log = this.log.CreateChildLogger("RequestSaveNotepadCommand");
    }
    #region ICommand Members
    /// <summary>
    /// Gets or sets the name.
    /// </summary>
    /// <value>The name.</value>
    public virtual string Name { get; set; }

    /// <summary>
    /// Executes the specified command.
    /// </summary>
    /// <param name="parameters">The parameters.</param>
    /// <param name="progressUpdater">The progress updater.</param>
    /// <returns>False to let the command chain go on</returns>
    public virtual bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
    {
      log.Info("RequestSaveNotepadCommand");

      // A missing or non-interaction "CommandParameter" makes the command do nothing.
      IInteraction itx = parameters.TryGetValue("CommandParameter") as IInteraction;
      if (itx != null)
      {
        // The notepad view model is looked up in the interaction's UserData under
        // "NotepadViewModel".
        INotepadViewModel notepadViewModel = itx.UserData.TryGetValue("NotepadViewModel") as INotepadViewModel;
        if (notepadViewModel != null)
        {
          if (Application.Current != null)
          {
            // Invoke blocks until Save(true) has finished on the UI thread, so the next command in
            // the chain starts after the save. Without an Application no save happens.
            Application.Current.Dispatcher.Invoke(new Action(() => { notepadViewModel.Save(true); }));
          }
        }
        else if (itx.Type == "InteractionOutboundEmail")
        {
          // This branch runs only for "InteractionOutboundEmail" interactions without a notepad
          // that are both silently monitored and monitored by the current user.
          if (itx.IsSilentMonitoring && itx.IsMonitoredByMe)
          {
            container.Resolve<IContactHistoric>().UpdateInteractionUCS(itx, null, true);         
          }
        }
      }
      // Returning false lets the chain continue, even when nothing was saved.
      return false;
    }
    #endregion
  }

}
