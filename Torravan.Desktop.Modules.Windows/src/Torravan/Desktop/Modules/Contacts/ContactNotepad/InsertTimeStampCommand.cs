/*
 * Command-chain element that inserts a timestamp into the editing control passed under "TextBox",
 * followed by the agent's user name when that name is not empty. It does nothing unless an
 * IInteraction is given as CommandParameter, and it uses the interaction only as that check. The
 * control is tried as a TextBox, then as a RichTextBox, then as an Editor; any other value is
 * ignored.
 */
using System;
using System.Collections.Generic;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Platform.Commons.Logging;
using Microsoft.Practices.Unity;
using System.Windows.Controls;
using Torravan.Desktop.Modules.Windows.Views.Common.Editor;

namespace Torravan.Desktop.Modules.Contacts.ContactNotepad
{
    [ElementOfCommand(parameters = "CommandParameter: Torravan.Desktop.Modules.Core.Model.Interactions.IInteraction|\r\n" + 
                        "                TextBoxBase: System.Windows.Controls.TextBoxBase" )]
    class InsertTimeStampCommand : IElementOfCommand
    {
        protected readonly IUnityContainer container;
        protected ILogger log;

        public InsertTimeStampCommand( IUnityContainer container )
        {
            this.container = container;
            log = container.Resolve<ILogger>();
            log = log.CreateChildLogger( "InsertTimeStampCommand" );
        }

        public virtual string Name { get; set; }

        public virtual bool Execute( IDictionary<string, object> parameters, IProgressUpdater progressUpdater )
        {
            log.Info( "InsertTimeStampCommand" );

            IInteraction interactionToRoute = parameters.TryGetValue<string, object>( "CommandParameter" ) as IInteraction;

            if( interactionToRoute != null )
            {
                IAgent agent = container.Resolve<IAgent>();
                // Uses DateTime.Now in the current culture's default format; for example, with
                // user name "agent1" the result is the time text followed by " - agent1", and an
                // empty name gives only the time.
                string timeStamp = DateTime.Now.ToString() + ( agent.UserName != "" ? " - " + agent.UserName : "" );
                // Read under the "TextBox" key, the key the notepad view uses when it runs this
                // chain.
                object abstractObj = parameters.TryGetValue<string, object>( "TextBox" );

                TextBox textBox = abstractObj as TextBox;
                if( textBox != null )
                {
                    // The caret position is captured before Text is reassigned. The stamp is
                    // inserted there without replacing any selected text, and the caret is moved
                    // past it; for example, caret 5 and a 22-character stamp leave the caret at
                    // 27.
                    int selectionStart = textBox.SelectionStart;
                    textBox.Text = textBox.Text.Insert( selectionStart, timeStamp );
                    textBox.SelectionStart = selectionStart + timeStamp.Length;
                }
                else
                {
                    RichTextBox richTextBox = abstractObj as RichTextBox;
                    if( richTextBox != null )
                    {
                        // Replaces the current selection, or inserts at the caret if nothing is
                        // selected, then puts the caret at the end of the inserted text.
                        richTextBox.Selection.Text = timeStamp;
                        richTextBox.CaretPosition = richTextBox.Selection.End;
                    }
                    else
                    {
                        Editor editor = abstractObj as Editor;
                        if( editor != null )
                        {
                            // The Editor control inserts the text through its own InsertText
                            // method.
                            editor.InsertText( timeStamp );
                        }
                    }
                }
            }

            // Returns false whether or not anything was inserted.
            return false;
        }
    }
}
