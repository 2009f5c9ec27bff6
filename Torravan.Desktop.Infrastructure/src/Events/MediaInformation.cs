/*
 * Carries media together with a translatable message: MessageId, Target and Parameters are
 * resolved against the current language dictionary each time Message is read, and a Message change
 * is raised whenever the shared language context changes.
 */
using System.ComponentModel;
using System;
using Tomers.WPF.Localization;

namespace Torravan.Desktop.Infrastructure.Events
{

  public class MediaInformation : INotifyPropertyChanged
  {
    public MediaInformation()
    {
      TimeStamp = System.DateTime.Now.ToString();
      LanguageContext.Instance.PropertyChanged += new PropertyChangedEventHandler(Instance_PropertyChanged);
    }

    void Instance_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      OnPropertyChanged("Message");
    }

    public string TimeStamp { get; private set; }
    public object Media { get; set; }
    public string Id { get; set; }
    public string MessageId { get; set; }
    public string Target { get; set; }
    public object[] Parameters { get; set; }

    public string Message
    {
      get
      {
          string translateMessage = LanguageDictionary.Current.TranslateFormat(MessageId, Target, Parameters);
          // Falls back to MessageId itself when no translation exists.
          return (translateMessage != null) ? translateMessage : MessageId;
      }
    }
    # region INotifyPropertyChanged Members


    ~MediaInformation()
    {
      // Removal works with a new delegate because delegates to the same method on the same
      // instance compare equal.
      LanguageContext.Instance.PropertyChanged -= new PropertyChangedEventHandler(Instance_PropertyChanged);
    }

    public event PropertyChangedEventHandler PropertyChanged;

    protected void OnPropertyChanged(string propertyName)
    {
      PropertyChangedEventHandler handler = PropertyChanged;
      if (handler != null)
      {
        handler(this, new PropertyChangedEventArgs(propertyName));
      }
    }
    #endregion
  }


}
