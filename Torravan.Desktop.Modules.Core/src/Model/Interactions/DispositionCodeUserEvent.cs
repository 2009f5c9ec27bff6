/*
 * Defines one shared string, UserEventKey, with the value "AttributeConnectionID".
 */
namespace Torravan.Desktop.Modules.Core.Model.Interactions
{
	public abstract class DispositionCodeUserEvent
	{
		public static readonly string UserEventKey = "AttributeConnectionID";
	}
}
