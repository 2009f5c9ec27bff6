/*
 * WPF view that shows one contact-history interaction in detail, with its model as the
 * DataContext. The host calls Create and Destroy to load and unload the model.
 * CreateDetailDocument passes the model the interaction content plus the contact found through the
 * Context dictionary.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Controls;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Modules.Contacts.IWContact;
using Torravan.Desktop.Modules.Contacts.IWInteraction;
using Torravan.Desktop.Modules.Windows.Common.DimSize;
using Torravan.Desktop.Modules.Windows.Interactions;

namespace Torravan.Desktop.Modules.OpenMedia.Windows.Contacts.ContactDetail
{
    /// <summary>
    /// Detail of an open media interaction of the contact history; the model builds it from the
    /// interaction content and the contact of the case view the context names ("CaseView").
    /// </summary>
    public partial class OpenMediaContactDetailContentView : UserControl, IOpenMediaContactDetailContentView
    {
        private MSize minSize;

        public OpenMediaContactDetailContentView(IOpenMediaContactDetailContentViewModel model)
        {
            InitializeComponent();
            Model = model;
        }

        public IOpenMediaContactDetailContentViewModel Model
        {
            // Model and DataContext are the same value, so a DataContext of another type reads
            // back as null.
            get { return DataContext as IOpenMediaContactDetailContentViewModel; }
            set { DataContext = value; }
        }

        public object Context { get; set; }

        /// <summary>
        /// The setter raises PropertyChanged for MinSize on every assignment, even when the size is
        /// unchanged.
        /// </summary>
        public MSize MinSize
        {
            get { return minSize; }
            set
            {
                minSize = value;
                var handler = PropertyChanged;
                if (handler != null)
                    handler(this, new PropertyChangedEventArgs("MinSize"));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public void CreateDetailDocument(IIWInteractionContent interactionContent)
        {
            var caseView = (Context as IDictionary<string, object>).TryGetValue("CaseView") as ICaseView;
            // The contact is null when there is no CaseView, or when the case view's context holds
            // no IIWContact under ContactObject. The model is still called with that null.
            IIWContact contact = caseView == null ? null
                : (caseView.Context as IDictionary<string, object>).TryGetValue("ContactObject") as IIWContact;
            Model.CreateDetailDocument(interactionContent, contact);
        }

        public void Create()
        {
            Model.Load();
        }

        public void Destroy()
        {
            Model.Unload();
        }
    }
}
