/*
 * Defines the alert objects published to the rest of the application, each holding a message id,
 * target and parameters that are translated only when Message is read. Each alert subscribes to
 * the shared language context when it is created and raises a Message change whenever that context
 * changes, so bound views read the translated text again; the finalizer removes that subscription.
 * The subclasses only fix the section and the severity.
 */
using System.ComponentModel;
using System;
using Tomers.WPF.Localization;

namespace Torravan.Desktop.Infrastructure.Events
{

   /// <summary>
   /// String constants used as section names on alerts; the exception manager uses Public when no
   /// section is given.
   /// </summary>
   public abstract class AlertSection
   {
      public static readonly string Public = "Public";
      public static readonly string Login = "Login";
      public static readonly string Forward = "Forward";
      public static readonly string AuthenticationChangePassword = "AuthenticationChangePassword";
      public static readonly string CapsLock = "CapsLock";
      public static readonly string AuthenticationSSO = "AuthenticationSSO";
   }

   public class Alert : INotifyPropertyChanged
   {
      public Alert()
      {
         // The timestamp is fixed at construction and formatted with the current culture.
         TimeStamp = System.DateTime.Now.ToString();
         // The handler holds the alert only weakly, so the static context does not keep it alive
         // and the finalizer that unsubscribes can run.
         WeakReference alert = new WeakReference(this);
         languageChanged = (sender, e) => { Alert a = alert.Target as Alert; if (a != null) a.Instance_PropertyChanged(sender, e); };
         LanguageContext.Instance.PropertyChanged += languageChanged;
           // Alerts default to closing automatically; a caller has to set this to false to keep
           // one open.
           ClosedAutomatically = true; 
         }

      private readonly PropertyChangedEventHandler languageChanged;

      void Instance_PropertyChanged(object sender, PropertyChangedEventArgs e)
      {
         OnPropertyChanged("Message");
      }

      public virtual string Type { get { return "BroadcastMessage"; } }
      public string TimeStamp { get; private set; }
      public SeverityType Severity { get; set; }
      public string Section { get; set; }
      public string Id { get; set; }
      public string Target { get; set; }
      public object[] Parameters { get; set; }

      public string Message
      {
         get
         {
            // When the dictionary has no translation, the raw Id is returned instead, so an
            // unknown key still yields visible text.
            string translateMessage = LanguageDictionary.Current.TranslateFormat(Id, Target, Parameters);
            return (translateMessage != null) ? translateMessage : Id;
         }
      }
      public bool ClosedAutomatically { get; set; }

      # region INotifyPropertyChanged Members
      ~Alert()
      {
         LanguageContext.Instance.PropertyChanged -= languageChanged;
      }

      public event PropertyChangedEventHandler PropertyChanged;

      protected void OnPropertyChanged(string propertyName)
      {
         // Copying the delegate first keeps a handler removed on another thread from leaving a
         // null between the check and the call.
         PropertyChangedEventHandler handler = PropertyChanged;
         if (handler != null)
         {
            handler(this, new PropertyChangedEventArgs(propertyName));
         }
      }
      #endregion
   }

   // Specializations
   public class AlertError : Alert
   {
      public AlertError( string section )
      {
         Section = section;
         Severity = SeverityType.Error;
      }
   }

   public class AlertWarning : Alert
   {
      public AlertWarning( string section )
      {
         Section = section;
         Severity = SeverityType.Warning;
      }   
   }
    
   public class AlertMessage : Alert
   {
      public AlertMessage( string section )
      {
         Section = section;
         Severity = SeverityType.Message;
      }   
   }

  public class AlertInformation : Alert
  {
    public AlertInformation( string section )
    {
      Section = section;
      Severity = SeverityType.Information;
    }   
  }
}
