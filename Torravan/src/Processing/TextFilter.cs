/*
 * Criteria matching an element whose ToString text equals the stored text; a null text or element
 * throws ArgumentNullException.
 */
using System;
using System.Globalization;

namespace Torravan.Processing
{
	[Serializable]
	[Obsolete]
	public class TextFilter : ICriteria
	{
		readonly String m_text;

		public TextFilter(String value)
		{
			if (value == null)
				throw new ArgumentNullException("value");

			m_text = value;
		}

		public bool Evaluate(object element)
		{
			if (element == null)
				throw new ArgumentNullException("element");

			// Case-sensitive comparison under the invariant culture, not an ordinal comparison.
			return String.Compare(m_text, element.ToString(), false, CultureInfo.InvariantCulture) == 0;
		}
	}
}
