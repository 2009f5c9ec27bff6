/*
 * An SMS toolbar view model that extends IButtonStyle with a transfer tooltip and image. It adds
 * delete and transfer commands and an Initialize and Release pair.
 */
using System;
using System.Windows.Media;

using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Sms;
using Torravan.Desktop.Modules.Windows.Views.Interactions.InteractionToolbar;

namespace Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView.Sms.InteractionSmsToolbarView
{
   public interface IInteractionSmsToolbarViewModel : IButtonStyle
   {
      IInteractionSms Interaction { get; set; }

      string TransferToolTip { get; }
      /// <summary>
      /// Obsolete with no replacement named. The work item toolbar instead pairs each image with a
      /// string key.
      /// </summary>
      [Obsolete("Since 8.5")]
      ImageSource TransferImageSource { get; }

      IChainOfCommand DeleteSmsCommand { get; }
      IChainOfCommand TransferSmsCommand { get; }

      void Initialize();
      void Release();
   }
}
