/*
 * Helpers for finishing an interaction: one checks the disposition code against the command
 * parameters, and two commit overloads post attached data for one interaction or for a bundle plus
 * an interaction type string.
 */
using System;
using System.Collections.Generic;
using Torravan.Desktop.Modules.Core.Model.Interactions;

namespace Torravan.Desktop.Modules.Voice.Windows.Interactions.MediaView
{
    #region offline version  
    public interface ICommandHelper
    {
        Boolean ValidateDispositionCode(IInteraction interaction, IDictionary<String, Object> commandParameters);
        void PostCallCommitAttachedData(IInteraction interaction, IDictionary<String, Object> commandParameters);
        void PostCallCommitAttachedData(IInteractionsBundle bundle, IDictionary<String, Object> commandParameters, string interactionType);
    }


    #endregion
}
