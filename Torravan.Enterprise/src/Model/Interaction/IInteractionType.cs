/*
 * Describes an interaction's kind: media, direction, subtype and sub-media. Internal is a nullable
 * bool, so null is a third answer besides true and false.
 */
using Torravan.Enterprise.Commons;
using Torravan.Enterprise.Model.ComponentModel;
using Torravan.Enterprise.Model.Protocol;
using Torravan.Enterprise.Model.Channel;

namespace Torravan.Enterprise.Model.Interaction
{
	public interface IInteractionType : IShallowCopy<IInteractionType>, IDeepCopy<IInteractionType>
	{
		MediaContentType MediaType { get; }

		MediaDirectionType Direction { get; }

		bool? Internal { get; }

		string Subtype { get; }


		string SubMediaType { get; }

	}
}
