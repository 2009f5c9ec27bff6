/*
 * Declares a callback that appends a dictionary as text at an indentation.
 */
using System.Collections;
using System.Text;

namespace Torravan.Platform.Commons.Collections.Processor
{
	public interface IKeyValuePrinter
	{
		void AppendValue(StringBuilder builder, IDictionary dictionary, int indent);
	}
}
