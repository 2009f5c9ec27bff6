/*
 * Immutable pair of a stage name and its targets; both are stored as given, null included, and the
 * collection reference is kept rather than copied.
 */
using System;
using System.Collections;

namespace Torravan.Processing.Stages
{
	[Obsolete]
	public class StageDescriptor
	{
		readonly String m_name;
		readonly ICollection m_targets;

		public StageDescriptor(String name, ICollection targets)
		{
			m_name = name;
			m_targets = targets;
		}

		public String Name
		{
			get { return m_name; }
		}

		public ICollection Targets
		{
			get { return m_targets; }
		}
	}
}
