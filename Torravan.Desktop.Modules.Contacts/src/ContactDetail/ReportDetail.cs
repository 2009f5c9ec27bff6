/*
 * Groups the XML nodes, format strings, start date and WPF paragraphs that are passed around
 * together while a report is built, as one mutable value.
 */
using System;
using System.Windows.Documents;
using System.Xml;

namespace Torravan.Desktop.Modules.Contacts.ContactDetail
{
    /// <summary>
    /// Because this is a struct, it is copied on assignment, but each copy refers to the same
    /// XmlNode and Paragraph objects, so changes to those objects show through every copy.
    /// </summary>
    public struct ReportDetail
    {
        public XmlNode xmlNode;
        public XmlNode nodeParticipants;
        public string NickNameFormat;
        public string promptMessageFormat;
        public string promptSystemFormat;
        public DateTime startDate;
        public string guidCurrent;
        public Paragraph paragraphHeaderChat;
        public Paragraph paragraphSummary;
    }
}
