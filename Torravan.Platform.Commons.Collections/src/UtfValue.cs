using System;

namespace Torravan.Platform.Commons.Collections
{
	/// <summary>
	/// String value that is to be carried as unicode ("utf") rather than as a plain string.
	/// Equal when the texts are equal; prints as its text.
	/// </summary>
	[Serializable]
	public class UtfValue
	{
		private readonly string _value;

		public UtfValue(string value)
		{
			_value = value;
		}

		public string Value
		{
			get { return _value; }
		}

		public override bool Equals(object obj)
		{
			var other = obj as UtfValue;
			return other != null && string.Equals(_value, other._value);
		}

		public override int GetHashCode()
		{
			return _value == null ? 0 : _value.GetHashCode();
		}

		public override string ToString()
		{
			return _value;
		}
	}
}
