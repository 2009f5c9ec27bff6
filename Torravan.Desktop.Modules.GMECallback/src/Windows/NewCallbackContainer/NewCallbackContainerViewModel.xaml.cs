namespace Torravan.Desktop.Modules.GMECallback.Windows.NewCallbackContainer
{
   using System.ComponentModel;

   /// <summary>
   /// The view Model of the new callback container view.
   /// </summary>
   public class NewCallbackContainerViewModel : INewCallbackContainerViewModel, INotifyPropertyChanged
   {
      #region constructor

      /// <summary>
      /// Initializes a new instance of the <see cref="NewCallbackContainerViewModel"/> class.
      /// </summary>
      public NewCallbackContainerViewModel()
      {
      }
      #endregion


      #region INewCallbackContainerViewModel Members

      /// <summary>
      /// Gets or sets the context.
      /// </summary>
      /// <value>The context.</value>
      public object Context { get; set; }

      #endregion

      #region INotifyPropertyChanged Members

      /// <summary>
      /// Implements the PropertyChanged event of this object.
      /// </summary>
      public event PropertyChangedEventHandler PropertyChanged;

      /// <summary>
      /// Raises the PropertyChanged event.
      /// </summary>
      /// <param name="propertyName">
      /// The property name.
      /// </param>
      private void OnPropertyChanged(string propertyName)
      {
         // The event is raised only when a handler is attached. Context is an auto-property, so
         // setting it raises no PropertyChanged.
         if (PropertyChanged != null)
         {
            PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
         }
      }
      #endregion
   }
}
