/*
 * WPF code-behind for the notepad panel, linking an editor control to the INotepadViewModel held
 * in DataContext. Create wires the model's RequestText and SetText events to the editor, so the
 * model's Text property reads and writes the editor contents. It also hooks text changes so the
 * text is mirrored into the interaction's ViewData under a fixed key. Destroy removes the same
 * subscriptions, unloads the model and disposes the editor, so Create must run after Model and
 * Context are set, and Destroy only after Create.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Torravan.Platform.Commons.Logging;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.WPFCommon.Controls;
using Torravan.Desktop.Modules.Windows.Interactions;
using Torravan.Desktop.Modules.Core.Model.Interactions;

namespace Torravan.Desktop.Modules.Windows.Interactions
{
    public partial class NotepadView : UserControl, INotepadView, IView, ISortableItem
    {
        /// <summary>
        /// Key under which the current notepad text is stored in the interaction's ViewData
        /// dictionary.
        /// </summary>
        public const string ViewDataKey_NotepadText = "NotepadView_Text";

        private readonly IUnityContainer container;
        private readonly ILogger log;

        public NotepadView( IUnityContainer container, ILogger log )
        {
            this.container = container;
            this.log = log.CreateChildLogger("NotepadView");
            this.log.Debug("NotepadView()");
            InitializeComponent();
            // NaN sizes mean Auto in WPF, so the control takes its size from its container instead
            // of a fixed size.
            this.Width = Double.NaN;
            this.Height = Double.NaN;
        }

        public INotepadViewModel Model
        {
            get
            {
                // Gives null when DataContext is not a notepad view model, so Create, Destroy and
                // the handlers need the model assigned first.
                return this.DataContext as INotepadViewModel;
            }

            set
            {
                this.DataContext = value;
            }
        }

        public object Context { get; set; }

        public void Create()
        {
            // Context is copied to the model only here; assigning the view's Context after Create
            // is not forwarded to the model.
            Model.Context = this.Context;
            Model.RequestText += Model_RequestText;
            Model.SetText += Model_SetText;
            textBoxNotepad.EditorBox.TextChanged += textBoxNotepad_TextChanged;
            // Runs after the handlers are attached, so the model can reach the editor through Text
            // from this point.
            Model.Load();
        }

        public void Destroy()
        {
            Model.RequestText -= Model_RequestText;
            Model.SetText -= Model_SetText;
            textBoxNotepad.EditorBox.TextChanged -= textBoxNotepad_TextChanged;
            Model.Unload();
            // Disposed only after its TextChanged handler has been detached.
            textBoxNotepad.Dispose();

            if( Context != null )
            {
                Context = null;
            }
        }

        private void Model_SetText( string text )
        {
            // Skips the write when the editor already holds the same text; a null text is written
            // as an empty string.
            if( textBoxNotepad.GetText( false ) != text )
            {
                textBoxNotepad.SetText( text ?? "" );
            }
        }

        private string Model_RequestText()
        {
            // The model's Text getter ends up here, so the model always reads the live editor
            // contents.
            return textBoxNotepad.GetText();
        }

        private void Button_Click( object sender, RoutedEventArgs e )
        {
			Model.Save( true, btnSaveNotepad );
        }

        private void InsertTimeStampMenuItem_Click( object sender, RoutedEventArgs e )
        {
            // Runs the "NotepadInsertTimeStamp" command chain, passing the interaction as
            // CommandParameter and the editor under "TextBox", the two keys InsertTimeStampCommand
            // reads.
            container.Resolve<ICommandManager>().GetChainOfCommandByName( "NotepadInsertTimeStamp" ).Execute( new Dictionary<string, object>() {
                { "CommandParameter", Model.Interaction },
                { "TextBox", textBoxNotepad } } );
        }

        private void textBoxNotepad_TextChanged( object sender, TextChangedEventArgs e )
        {
            //update interaction.viewdata in here
            if (e.Changes.Count > 0)
            {
                updateInteractionViewDataDictionary();
            }
        }

        private void updateInteractionViewDataDictionary()
        {
            // Does nothing until an interaction with a ViewData dictionary is attached, so edits
            // made before then are not mirrored.
            if (Model.Interaction != null && Model.Interaction.ViewData != null)
            {
                Model.Interaction.ViewData[ViewDataKey_NotepadText] = textBoxNotepad.GetText(false);
                log.Debug("[.notepad.] UpdateInteractionViewDataDictionary... set to : " + Model.Interaction.ViewData[ViewDataKey_NotepadText]);
            }
        }

        public int SortIndex
        {
            // Fixed position 20 for ISortableItem ordering.
            get { return 20; }
        }
    }
}
