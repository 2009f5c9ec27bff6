namespace Torravan.Desktop.Modules.GMECallback.CrossData.TeamCommunicator
{
   using System.Collections.Generic;

   using Torravan.Desktop.Modules.Windows.CrossData.TeamCommunicator;

   /// <summary>
   /// Asks the team communicator for the contact attributes needed to add a callback.
   /// </summary>
   internal class TeamComContactObjectExtensionGMECallback : ITeamCommunicatorContactObjectExtension
   {
      public IList<string> AdditionalContactAttributes
      {
         get
         {
            // The dialog reads these two names; a contact without PhoneNumber gives no callback
            // number.
            return new List<string> { "PhoneNumber", "DisplayName" };
         }
      }

      public string Name
      {
         get
         {
            // Identifies this extension to the team communicator; keep it stable.
            return "GMECallbackModule";
         }
      }
   }
}
