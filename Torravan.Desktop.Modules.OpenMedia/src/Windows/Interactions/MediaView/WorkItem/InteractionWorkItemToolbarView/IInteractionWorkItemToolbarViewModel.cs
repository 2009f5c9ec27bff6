/*
 * A work item toolbar view model extending IButtonStyle. It adds tooltips, images and commands for
 * moving the interaction to a workbin and putting it back to its original source, plus an
 * Initialize and Release pair. Images come both as obsolete ImageSource properties and as string
 * keys.
 */
using System;
using System.Windows.Media;

using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.Windows.Views.Interactions.InteractionToolbar;
using Torravan.Desktop.Modules.OpenMedia.Model.Interactions;


namespace Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView.WorkItem.InteractionWorkItemToolbarView {
	public interface IInteractionWorkItemToolbarViewModel : IButtonStyle {
		IInteractionOpenMedia Interaction { get; set; }

		string TransferToolTip { get; }
		/// <summary>
		/// This attribute names TransferImageSourceKey, declared just below, as the replacement.
		/// </summary>
		[Obsolete("Since 8.5, it is replaced by TransferImageSourceKey")]
		ImageSource TransferImageSource { get; }
		string TransferImageSourceKey { get; }

		string MoveToWorkbinToolTip { get; }
		string PutBackToOriginalSourceToolTip { get; }
      
      /// <summary>
      /// A method declared for the workbin tooltip, whose property above has only a getter.
      /// </summary>
      void InitMoveToWorkbinToolTip();

      [Obsolete("Since 8.5, it is replaced by MoveToWorkbinImageSourceKey")]
		ImageSource MoveToWorkbinImageSource { get; }
		string MoveToWorkbinImageSourceKey { get; }

		[Obsolete("Since 8.5, it is replaced by PutBackInOriginalSourceImageSource")]
		ImageSource PutBackInOriginalSourceImageSource { get; }
		string PutBackInOriginalSourceImageSourceKey { get; }

		void Initialize();
		void Release();
		IChainOfCommand MoveToWorkbinCommand { get; }
		IChainOfCommand PutBackCommand { get; }
	}
}
