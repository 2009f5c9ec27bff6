using System;
using System.Windows;

namespace Torravan.Desktop.Modules.TeamCommunicator.ContactsTC
{   /*
     *  This simple class adds on just one method from ButtonBase i.e OnClick 
     *  which can be called programmatically. This method is protected in the original 
     *  class and was restricting me to use my same class in the view-model.
     */
    public sealed class SplitButton : Fluent.Button
    {
        /// <summary>
        /// Performs the click Action.
        /// </summary>
        public void DoClick()
        {
            // OnClick is protected on the base button, so this public wrapper lets a view-model or
            // another control raise the same click, including any bound command, from code.
            this.OnClick();
        }

    }
}
