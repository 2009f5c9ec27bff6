/*
 * AttributeInfo describes one message attribute for the protocol layer: its CLR type, name, wire
 * id, bound property name and a set of flags (hidden, public, complex, serialization-hidden,
 * internal usage, default value, duplication). The many constructors chain into a few that assign
 * fields, and any flag a constructor does not take keeps its field initializer. Every constructor
 * that takes a name derives a short log type code from the type through TypeNameForLog, and
 * subclasses may replace that code. For complex types, CreateComplexClass compiles and caches a
 * delegate that calls the type's parameterless Create method. FormatSimpleType renders single
 * values for log output and can truncate them at MaxLen.
 */
using System;
using System.Text;
using System.Globalization;
using System.Reflection;
using System.Reflection.Emit;

using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols.Custom;
using Torravan.Utilities;

namespace Torravan.Platform.Commons.Protocols.Internal
{
	/// <summary>
	/// Within this class, fields change after construction only in Dispose and when the factory
	/// delegate is cached.
	/// </summary>
	public class AttributeInfo : IDisposable
	{
		/// <summary>
		/// Same as the six-argument constructor with hidden set to false; isComplex, isPublic and
		/// isSerializationHidden keep their defaults.
		/// </summary>
		public AttributeInfo(Type type, string name, string id, string propName, bool isInternal)
			:
			this(type, name, id, false, propName, isInternal)
		{
		}

		public AttributeInfo(Type type, string name, string id)
			:
			this(type, name, id, false)
		{
		}

		/// <summary>
		/// Short type code used in logs; protected so a subclass can replace the value computed
		/// from the type, as the codec-based subclass does with the codec's own code. Stays empty
		/// for the complex-only constructors, which never call TypeNameForLog.
		/// </summary>
		protected string attrLogType = string.Empty;
		private Type attrType;
		private string attrName = string.Empty;
		/// <summary>
		/// Stays empty when only the AttributeInfo(Type) constructor is used.
		/// </summary>
		private string attrId = "";
		private bool isComplex = false;
		private bool isHidden = false;
		/// <summary>
		/// True unless one of the constructors taking isPublic says otherwise.
		/// </summary>
		private bool isPublic = true;
		private bool isSerializationHidden = false;
		private string propertyName;
		private bool isInternalUsage;

        /// <summary>
        /// Only constructors that reach the eleven-argument one can change these three readonly
        /// fields; every other constructor leaves them true, true and false.
        /// </summary>
        private readonly bool _hasDefaultValue = true;

        private readonly bool _checkBeforeWrite = true;
        private readonly bool _canBeDuplicated = false;

		public AttributeInfo(Type type, string name, string id, bool hidden)
		{
			this.attrType = type;
			attrLogType = TypeNameForLog(type);
			this.attrName = name;
			this.attrId = id;
			this.isComplex = false;
			this.isHidden = hidden;
		}

		public AttributeInfo(Type type, string name, string id, bool hidden, string propName, bool isInternal)
		{
			this.attrType = type;
			attrLogType = TypeNameForLog(type);
			this.attrName = name;
			this.attrId = id;
			this.isComplex = false;
			this.isHidden = hidden;
			this.propertyName = propName;
			this.isInternalUsage = isInternal;
		}

       
        public AttributeInfo(Type type, string name, string id, bool hidden, bool isComplex, bool isPublic, bool isSerializationHidden, string propName, bool isInternal, bool hasDefaultValue)
            : this(type, name, id, hidden, isComplex, isPublic, isSerializationHidden, propName, isInternal, hasDefaultValue, true)
        {
        }

        public AttributeInfo(Type type, string name, string id, bool hidden, bool isComplex, bool isPublic, bool isSerializationHidden, string propName, bool isInternal, bool hasDefaultValue, bool canBeDuplicated)
		{
			this.attrType = type;
			attrLogType = TypeNameForLog(type);
			this.attrName = name;
			this.attrId = id;
			this.isHidden = hidden;
			this.isPublic = isPublic;
			this.isComplex = isComplex;
            this.isSerializationHidden = isSerializationHidden;
			this.propertyName = propName;
			this.isInternalUsage = isInternal;
		    this._hasDefaultValue = hasDefaultValue;
            this._canBeDuplicated = canBeDuplicated;
            // Writes need checking when the attribute has a default value or may be duplicated.
            // Example: the nine-argument constructor passes hasDefaultValue false, the
            // ten-argument one then passes canBeDuplicated true, so the result is true; only
            // hasDefaultValue false together with canBeDuplicated false gives false.
            _checkBeforeWrite = hasDefaultValue ? true : canBeDuplicated;
		}

		public AttributeInfo(Type type, string name, string id, bool hidden, bool isComplex, bool isPublic, bool isSerializationHidden, string propName, bool isInternal)
         : this(type, name, id, hidden, isComplex, isPublic, isSerializationHidden, propName, isInternal, false)
		{
		}
		
		/// <summary>
		/// Leaves propertyName null and isInternalUsage false, so a lookup such as
		/// AbstractMessage.GetAttributeInfo cannot return early on PropertyName and goes on to
		/// match by Id.
		/// </summary>
		public AttributeInfo(Type type, string name, string id, bool hidden, bool isComplex, bool isPublic, bool isSerializationHidden)
		{
			this.attrType = type;
			attrLogType = TypeNameForLog(type);
			this.attrName = name;
			this.attrId = id;
			this.isHidden = hidden;
			this.isPublic = isPublic;
			this.isComplex = isComplex;
			this.isSerializationHidden = isSerializationHidden;
		}

		/// <summary>
		/// Constructor for complex type attribute
		/// </summary>
		public AttributeInfo(Type type)
		{
			// Name stays empty and the log type is not computed, so LogType returns an empty
			// string for attributes built this way.
			this.attrType = type;
			this.isComplex = true;
		}

		/// <summary>
		/// Constructor for complex type attribute
		/// </summary>
		public AttributeInfo(Type type, string id)
			: this(type)
		{
			this.attrId = id;
		}

		/// <summary>
		/// This constructor makes duplicating of common case constructor, for complex case.
		/// </summary>
		public AttributeInfo(Type type, string name, string id, bool hidden, bool isComplex)
			: this(type, name, id, hidden)
		{
			this.isComplex = isComplex;
			this.isSerializationHidden = false;
		}

		public AttributeInfo(Type type, string name, string id, bool hidden, bool isComplex, string propName, bool isInternal)
			: this(type, name, id, hidden, propName, isInternal)
		{
			this.isComplex = isComplex;
			this.isSerializationHidden = false;
		}

		public AttributeInfo(Type type, string name, string id, bool hidden, bool isComplex, bool isSerializationHidden, string propName, bool isInternal)
			: this(type, name, id, hidden, propName, isInternal)
		{
			this.isComplex = isComplex;
			this.isSerializationHidden = isSerializationHidden;
		}

		public AttributeInfo(Type type, string name, string id, bool hidden, bool isComplex, bool isSerializationHidden)
			: this(type, name, id, hidden)
		{
			this.isComplex = isComplex;
			this.isSerializationHidden = isSerializationHidden;
		}

        #region Interface properties

        /// <summary>
        /// Gets attribute's id.
        /// </summary>
        public string Id
        {
            get { return attrId; }
        }

        /// <summary>
        /// Gets type name of LogType
        /// </summary>
        public string LogType
        {
            get { return attrLogType; }
        }

        /// <summary>
        /// Reads attrType directly, so it needs an undisposed instance: Dispose sets attrType to
        /// null.
        /// </summary>
        public string FullTypeName
        {
            get { return attrType.FullName; }
        }

        /// <summary>
        /// Gets type of attribute, which is using according to the protocol.
        /// </summary>
        public Type Type
        {
            get { return attrType; }
        }

        /// <summary>
        /// Gets name of the attribute.
        /// </summary>
        public string Name
        {
            get { return attrName; }
        }

        /// <summary>
        /// Gets name of the property associated with this attribute.
        /// </summary>
        public string PropertyName
        {
            get { return propertyName; }
        }

        /// <summary>
        /// Gets complex flag of the message attribute.
        /// </summary>
        public bool IsComplex
        {
            get { return isComplex; }
        }

        public bool HasDefalutValue
        {
            get
            {
                return _hasDefaultValue;
            }
        }

        public bool CanBeDuplicated
        {
            get
            {
                return _canBeDuplicated;
            }
        }

        /// <summary>
        /// True unless the attribute was built with hasDefaultValue and canBeDuplicated both false;
        /// see the eleven-argument constructor.
        /// </summary>
        internal bool CheckBeforeWrite
        {
            get
            {
                return _checkBeforeWrite;
            }
        }

        #endregion

		#region internal interface
        /// <summary>
        /// This property and CreateCodec are overridden together by the codec-backed subclass; in
        /// this class there is no codec and CreateCodec returns null.
        /// </summary>
        public virtual bool HasCodec
		{
			get { return false; }
		}

		/// <summary>
		/// Cached factory for complex types; it is built under lock in CreateComplexClass and stays
		/// null until a build succeeds.
		/// </summary>
		private Func<object> _createComplexClassMethod;
		internal object CreateComplexClass()
		{
			// Non-complex attributes have no factory and yield null.
			if (!isComplex)
				return null;
			try
			{
				// Double-checked: the unlocked read skips the lock once the delegate exists, and
				// the second check inside the lock stops two threads that both saw null from
				// building it twice.
				if (_createComplexClassMethod == null)
				{
					lock (this)
					{
						if (_createComplexClassMethod == null)
						{
							// Looks up a public parameterless method named Create on the attribute
							// type. If none exists, methodInfo is null, Emit throws, the catch
							// returns null, and the cache stays empty so the next call tries
							// again.
							MethodInfo methodInfo = attrType.GetMethod("Create", Type.EmptyTypes);
							//We must use Dynamic Method, even we have special handcrafted method for Create(), because
							//otherwise expression compillation dynamically generate dynamic method
							//without proper type permisions for internal type.
							//It's visibility is channeled for members of same type (runtime/compilation)
							//and in this case we should grand ReflectionPermission member (runtime/compilation)
							DynamicMethod methodCreateComplexClassImpl = new DynamicMethod("CreateComplexClassImpl", typeof (object), Type.EmptyTypes);
							ILGenerator ilgenerator = methodCreateComplexClassImpl.GetILGenerator();

							// The emitted body is only a call to Create followed by a return, so
							// the delegate hands back whatever Create returns, typed as object.
							ilgenerator.Emit(OpCodes.Call, methodInfo);
							ilgenerator.Emit(OpCodes.Ret);

							// Stored only after the delegate is complete, so a thread reading the
							// field outside the lock sees either null or a usable delegate.
							_createComplexClassMethod = (Func<object>)methodCreateComplexClassImpl.CreateDelegate(typeof (Func<object>));
						}
					}
				}
				return _createComplexClassMethod();
			}
			catch (Exception)
			{
                // Failures while building the delegate or inside Create itself are swallowed and
                // reported as null.
                return null;
			}
		}

		public virtual ICustomTypeCodec CreateCodec()
		{
			return null;
		}

        /// <summary>
        /// Gets flag indicated that the message attribute is hidden.
        /// </summary>
        public bool IsHidden
        {
            get { return isHidden; }
        }
        /// <summary>
        /// Gets flag indicated that the message attribute is public.
        /// </summary>
        public bool IsPublic
        {
            get { return isPublic; }
        }
        /// <summary>
        /// Gets flag indicated that the message attribute is internal usage.
        /// </summary>
        public bool IsInternalUsage
        {
            get { return isInternalUsage; }
        }
        /// <summary>
        /// Gets flag indicated that the message attribute is serialization hidden.
        /// </summary>
        public bool IsSerializationHidden
        {
            get { return isSerializationHidden; }
        }

		#endregion

        /// <summary>
        /// Convert attribute's value to string using specific format. 
        /// </summary>
        /// <param name="val">Value is formatting.</param>
        /// <param name="truncate">Truncate boolean value</param>
        /// <param name="data">IDataSupport container</param>
        /// <returns>Converted string.</returns>
        public static string FormatSimpleType(object val, bool truncate, IDataSupport data)
        {
            // Null prints as NULL with the same trailing newline as every other branch.
            if (val == null)
            {
                return "NULL\n";
            }

            string str = string.Empty;
            Type valType = val.GetType();

            // Byte arrays start on a new line and print each byte as 0x plus two lowercase hex
            // digits and a space, breaking after every tenth byte. Example: twelve bytes give a
            // newline, ten entries, a newline, two entries and a final newline.
            if (valType.IsArray && val is byte[])
            {
                byte[] arr = val as byte[];
                StringBuilder sb = new StringBuilder();
                sb.Append("\n");
                int i = 0;
                // With truncate, at most MaxLen (256) bytes are rendered. Because each byte takes
                // five characters, that text is then cut again by the length check at the end.
                int maxLen = truncate && arr.Length > MaxLen ? MaxLen : arr.Length;
                for (i = 0; i < maxLen; i++)
                {
                    sb.Append("0x").Append(arr[i].ToString("x2")).Append(" ");
                    if ((i + 1) % 10 == 0)
                    {
                        sb.Append("\n");
                    }
                }
                // Adds the closing newline only when the last row was partial. An empty array
                // yields just the leading newline, and a count that is a multiple of ten already
                // ended with one.
                if (i > 0 && i % 10 != 0)
                {
                    sb.Append("\n");
                }

                str = sb.ToString();
            }
            else if (typeof(string).Equals(valType))
            {
                str = string.Concat("\"", val, "\"\n");
            }
            else if (typeof (DateTime).Equals(valType))
            {
                // DateTime is converted to UTC, printed to whole seconds with the invariant
                // culture, wrapped in quotes and marked with Z.
                str = String.Concat("\"", ((DateTime)val).ToUniversalTime().ToString(@"yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture), "Z\"\n");
            }
            else if (valType.IsEnum)
            {
                string enumStrDescr = String.Empty;
                if (data != null)
                {
                    // Unboxing to int requires the enum's underlying type to be int; the
                    // description comes from the data container when one is passed.
                    enumStrDescr = data.GetEnumDescription(valType, (int) val);
                }
                // Without data the description is empty and the short form is used. Example: value
                // 2 named Two with description d prints 2 [Two] (d), and without a description it
                // prints 2 [Two].
                if (enumStrDescr.Length > 0)
                {
                    str = String.Concat((int)val, " [", val, "] (", enumStrDescr, ")\n");
                }
                else
                {
                    str = String.Concat((int)val, " [", val, "]\n");
                }
            }
            else
            {
                str = String.Concat(val, "\n");
            }

            // Cuts any rendered text longer than MaxLen characters and reports how many characters
            // were dropped. Example: a 300-character result keeps 256 and ends with total 44 bytes
            // left.
            if (truncate && str.Length > MaxLen)
            {
                int len = str.Length - MaxLen;
                str = str.Substring(0, MaxLen);
                str += string.Concat("...[output truncated, total ", len, " bytes left]\n");
            }
            return str;
        }

		/// <summary>
		/// String-named form of the mapping below, matched case-insensitively. string and datetime
		/// give str, and bool gives bool. int and long are returned as passed, keeping the caller's
		/// casing. keyvaluecollection and byte[] give bstr, null gives an empty string, and any
		/// other name gives int.
		/// </summary>
		public static string TypeNameForLog(string sType)
		{
			if (sType == null)
			{
				return string.Empty;
			}
			if (String.Compare(sType, "string", true) == 0
				|| String.Compare(sType, "datetime", true) == 0 )
			{
				return "str";
			}

			if (String.Compare(sType, "bool", true) == 0)
				return "bool";
			
			if (String.Compare(sType, "int", true) == 0
				|| String.Compare(sType, "long", true) == 0 )
				return sType;

			if (String.Compare(sType, "keyvaluecollection", true) == 0
				|| String.Compare(sType, "byte[]", true) == 0 )
				return "bstr";

			return "int";
		}

		/// <summary>
		/// Maps a type to its log code. string and DateTime give str, and bool, int and long give
		/// their own names. KeyValueCollection and byte[] give bstr, null gives an empty string,
		/// and every other type, enums included, gives int.
		/// </summary>
		public static string TypeNameForLog(Type type)
		{
			if (type == null)
			{
				return string.Empty;
			}
			if (typeof (string).Equals(type) || typeof (DateTime).Equals(type))
			{
				return "str";
			}

			if (typeof(bool).Equals(type))
				return "bool";

			if (typeof(int).Equals(type))
				return "int";

			if (typeof(long).Equals(type))
				return "long";

			if (typeof(KeyValueCollection).Equals(type) || typeof(byte[]).Equals(type))
				return "bstr";

			return "int";
		}

		#region IDisposable Members
		/// <summary>
		/// Releases the reference to the attribute type.
		/// </summary>
		public void Dispose()
		{
			// A second call returns at once; disposing records that the first call happened.
			if (disposing)
			{
				return;
			}

			disposing = true;
			// Only the type reference is released; Type returns null afterwards.
			attrType = null;
			GC.SuppressFinalize(this);
		}
		#endregion

		private bool disposing = false;

        /// <summary>
        /// One limit serves as both the byte count and the character count in FormatSimpleType.
        /// </summary>
        private static readonly int MaxLen = 256;
	}
}
