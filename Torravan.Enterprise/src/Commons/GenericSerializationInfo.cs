/*
 * Wraps a SerializationInfo with generic AddValue and GetValue: AddValue records each value under
 * its runtime type, and GetValue casts the stored object back to T.
 */
namespace Torravan.Enterprise.Commons
{
	using System.Runtime.Serialization;

	public class GenericSerializationInfo
	{
		private SerializationInfo m_SerializationInfo;
		public GenericSerializationInfo(SerializationInfo info)
		{
			this.m_SerializationInfo = info;
		}

		public void AddValue<T>(string name, T value)
		{
			this.m_SerializationInfo.AddValue(name, value, value.GetType());
		}

		public T GetValue<T>(string name)
		{
			object val = this.m_SerializationInfo.GetValue(name, typeof(T));
			return (T)val;
		}
	}
}
