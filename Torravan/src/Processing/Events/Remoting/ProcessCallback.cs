/*
 * Declares the callback type that receives one element, typed as object.
 */
namespace Torravan.Processing.Events.Remoting
{
	public delegate void ProcessCallback(object element);
}
