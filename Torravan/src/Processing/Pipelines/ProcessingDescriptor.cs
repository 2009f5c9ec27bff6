/*
 * Plain mutable settings holder: a pool name, a synchronous flag, and pre- and postprocessing
 * category names, all unvalidated and defaulting to null or false.
 */
using System;

namespace Torravan.Processing.Pipelines
{
	[Obsolete]
	public sealed class ProcessingDescriptor
	{
		String m_poolName;
		bool m_isSynchronous;
		String m_preprocessingCategory;
		String m_postprocessingCategory;

		public ProcessingDescriptor()
		{
		}

		public String PoolName
		{
			get { return m_poolName; }
			set { m_poolName = value; }
		}

		public bool IsSynchronous
		{
			get { return m_isSynchronous; }
			set { m_isSynchronous = value; }
		}

		public String PreprocessingCategory
		{
			get { return m_preprocessingCategory; }
			set { m_preprocessingCategory = value; }
		}

		public String PostprocessingCategory
		{
			get { return m_postprocessingCategory; }
			set { m_postprocessingCategory = value; }
		}
	}
}
