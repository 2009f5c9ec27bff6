/*
 * Marks IM interactions, those whose Type is "InteractionIM", as covered by the default
 * disposition code category, and reports that a disposition code can never be set on them.
 */
using System;

using Torravan.Desktop.Modules.Core.Model.Interactions;

namespace Torravan.Desktop.Modules.Voice.Model.Interactions
{
	class DefaultIMDispositionCodeEnablementExtension : IDispositionCodeEnablementExtension
	{
		#region Members to override

		#region IDispositionCodeEnablement

		public DispositionCodeEnablementCategory Category
		{
			get
			{
				return DispositionCodeEnablementCategory.DEFAULT;
			}
		}

		public bool IsApplicable(IInteraction interaction)
		{
			return interaction.Type == "InteractionIM";
		}

		public bool CanSetDispositionCode(IInteraction interaction)
		{
			return false;
		}
		#endregion
		#endregion


	}
}
