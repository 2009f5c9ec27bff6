/*
 * Opens the team communicator by running the command chain named TeamCommunicatorOpenInteraction
 * with a dictionary of parameters. ShowTeamCommunicator serves the advanced-search fields, and its
 * Favorites target, ObjectFilter and Model keys are the ones
 * InteractionSearchControlExtension.RequestActions reads. ShowTeamCommunicator_ serves a
 * semicolon-separated email field. It cuts out the entry around the caret as the search text and
 * passes the text before and after that entry along separately. If the chain is not registered,
 * neither method does anything.
 */
using System;
using System.Windows.Controls;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.Core;
using Torravan.Desktop.Modules.Windows.Interactions;
using Microsoft.Practices.Unity;
using Torravan.Platform.Commons.Logging;
using System.Collections.Generic;

namespace Torravan.Desktop.Modules.Contacts
{
    class TCHelper : ITCHelper
    {
        private readonly IUnityContainer container;
        private ILogger log;

        public TCHelper(IUnityContainer container, ILogger log)
        {
            this.container = container;
            this.log = log.CreateChildLogger("TCHelper");
        }

        /// <summary>
        /// propertyToUpdate is passed as ObjectFilter, so "Contact" or "Agent" chooses which search
        /// action is offered. The current text box text becomes the search text.
        /// </summary>
        public void ShowTeamCommunicator(TextBox textBox, string propertyToUpdate, AdvancedSearchContact advSearch)
        {
            Dictionary<string, object> commandParameters = new Dictionary<string, object>();
            commandParameters.Add("Button", textBox);
            commandParameters.Add("ActionTarget", ActionTarget.Favorites);
            commandParameters.Add("TextToSearchInTC", textBox.Text);
            commandParameters.Add("ObjectFilter", propertyToUpdate);
            commandParameters.Add("Model", advSearch);
            commandParameters.Add("Parent", this);

            // The chain is looked up by name on every call.
            IChainOfCommand chainOfCommand = container.Resolve<ICommandManager>().GetChainOfCommandByName("TeamCommunicatorOpenInteraction");

            if (chainOfCommand != null)
            {
                chainOfCommand.Execute(commandParameters);
            }
        }


        /// <summary>
        /// Example with "a@x; bob; c@y" and the caret at 6. The next ';' is at 8, so
        /// LastEmailAddresses is "c@y; " and the text is cut to "a@x; bob". The last ';' there is
        /// at 3, so FirstEmailAddresses is "a@x; " and the search text is "bob".
        /// </summary>
        public void ShowTeamCommunicator_(TextBox textBox, string propertyToUpdate)
        {
            string FirstEmailAddresses = "";
            string LastEmailAddresses = "";
            string strText = textBox.Text;
            int caretPosition = textBox.SelectionStart;
            int separatorPosition = -1;
            if (caretPosition >= 0 || caretPosition <= textBox.Text.Length)
            {
                // IndexOf searches from the caret, finding the separator that ends the entry the
                // caret is in.
                separatorPosition = strText.IndexOf(';', caretPosition);
            }
            if (separatorPosition != -1)
            {
                if (separatorPosition + 1 < strText.Length)
                {
                    LastEmailAddresses = strText.Substring(separatorPosition + 1);
                    if (!string.IsNullOrEmpty(LastEmailAddresses))
                    {
                        LastEmailAddresses = LastEmailAddresses.TrimStart();
                        LastEmailAddresses = LastEmailAddresses.TrimEnd();
                        if (!string.IsNullOrEmpty(LastEmailAddresses))
                        {
                            // A trailing "; " is ensured, so the remaining entries can be joined
                            // back after the selected one.
                            if (!LastEmailAddresses.EndsWith(";"))
                            {
                                LastEmailAddresses = LastEmailAddresses + "; ";
                            }
                            else
                            {
                                LastEmailAddresses = LastEmailAddresses + " ";
                            }
                        }
                    }
                }
                // Whatever follows the separator has been saved above; only the text up to the
                // current entry's end is kept.
                strText = strText.Substring(0, separatorPosition);
            }
            if (!string.IsNullOrEmpty(strText))
            {
                strText = strText.TrimStart();
                separatorPosition = strText.LastIndexOf(';');
                if (separatorPosition != -1)
                {
                    // Keeps everything up to and including the last ';', plus a space. With no
                    // earlier ';', FirstEmailAddresses stays empty and the text is only trimmed at
                    // the start.
                    FirstEmailAddresses = strText.Substring(0, separatorPosition + 1) + " ";
                    strText = strText.Substring(separatorPosition + 1);
                    if (!string.IsNullOrEmpty(strText))
                    {
                        strText = strText.TrimStart();
                        strText = strText.TrimEnd();
                    }
                }
            }

            // An empty entry under the caret opens nothing.
            if (!string.IsNullOrEmpty(strText))
            {
                Dictionary<string, object> commandParameters = new Dictionary<string, object>(new Dictionary<string, object>());
                commandParameters.Add("Button", textBox);
                commandParameters.Add("PropertyToUpdate", propertyToUpdate);
                // This call uses the RootControl target with no Model. RequestActions in
                // InteractionSearchControlExtension answers only Favorites, so it offers no action
                // here.
                commandParameters.Add("ActionTarget", ActionTarget.RootControl);
                commandParameters.Add("TextToSearchInTC", strText);
                commandParameters.Add("FirstEmailAddresses", FirstEmailAddresses);
                commandParameters.Add("LastEmailAddresses", LastEmailAddresses);
                commandParameters.Add("mediaType", "email");
                commandParameters.Add("ObjectFilter", "Contact");
                commandParameters.Add("Model", null);
                commandParameters.Add("Parent", this);


                IChainOfCommand chointOfCommand = container.Resolve<ICommandManager>().GetChainOfCommandByName("TeamCommunicatorOpenInteraction");

                if (chointOfCommand != null)
                {
                    chointOfCommand.Execute(commandParameters);
                }
                if (!string.IsNullOrEmpty(textBox.Text))
                {
                    log.Debug("ShowTeamCommunicator -- Textbox contains " + textBox.Text);
                }
            }
        }


    }
}
