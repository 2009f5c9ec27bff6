/*
 * Criteria matching elements whose runtime type equals, derives from or implements the stored
 * type; a null type or element throws ArgumentNullException.
 */
using System;

namespace Torravan.Processing
{
	[Serializable]
	[Obsolete]
	public class TypeFilter : ICriteria
	{
		readonly Type m_type;

		public TypeFilter(Type type)
		{
			if (type == null)
				throw new ArgumentNullException("type");

			m_type = type;
		}

		public bool Evaluate(object element)
		{
			if (element == null)
				throw new ArgumentNullException("element");

			return m_type.IsAssignableFrom(element.GetType());
		}
	}
}
