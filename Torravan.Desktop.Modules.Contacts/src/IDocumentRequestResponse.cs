/*
 * Bindable result of a document request: name, MIME type, size, id, byte content, local path and
 * document id. It also carries the isError, ErrorMessage and isFinished trio shared with the other
 * response contracts here.
 */
using System.ComponentModel;
using Torravan.Platform.Commons.Collections;

namespace Torravan.Desktop.Modules.Contacts
{
    public interface IDocumentRequestResponse : INotifyPropertyChanged
    {
        string MimeType { get; set; }
        string TheName { get; set; }
        NullableInt TheSize { get; set; }
        int Id { get; set; }
        byte[] Content { get; set; }
        bool isError { get; set; }
        string ErrorMessage { get; set; }
        bool isFinished { get; set; }
        string localPath { get; set; }
        string DocumentID { get; set; }
    }
}
