/*
 * Describes an attribute whose value is encoded by a custom codec of type T. The abstract base
 * adds an IsSameCodec check to AttributeInfo and forwards its constructor arguments to it
 * unchanged. The generic class chains its shorter constructors to five that call the base. Each of
 * those five reads attrLogType from a new T and stores the lazy-parsing flag. Afterwards
 * CreateCodec builds a fresh, configured codec per call, and IsSameCodec compares candidates by
 * type.
 */
namespace Torravan.Platform.Commons.Protocols.Internal
{
    /// <summary>
    /// Its four constructors differ only in how many optional AttributeInfo settings they forward,
    /// and each passes its arguments on unchanged.
    /// </summary>
    public abstract class AbstractCodecAttributeInfo : AttributeInfo
    {
        /// <summary>
        /// Subclasses define what counts as the same codec; CodecAttributeInfo&lt;T&gt; decides by
        /// type alone.
        /// </summary>
        public abstract bool IsSameCodec(object o);

        public AbstractCodecAttributeInfo(System.Type type, string name, string id, bool hidden, bool isComplex,
                                          bool isPublic, bool isSerializationHidden)
            : base(type, name, id, hidden, isComplex, isPublic, isSerializationHidden)
        {
        }

        /// <summary>
        /// Adds the property name, the internal flag and the default-value flag to the basic form;
        /// hasDefalutValue keeps its spelling as declared.
        /// </summary>
        public AbstractCodecAttributeInfo(System.Type type, string name, string id, bool hidden, bool isComplex,
                                          bool isPublic, bool isSerializationHidden,
                                          string propName, bool isInternal, bool hasDefalutValue)
            : base(type, name, id, hidden, isComplex, isPublic, isSerializationHidden, propName, isInternal, hasDefalutValue)
        {
        }

        /// <summary>
        /// Same as the ten-argument form, with canBeDuplicated forwarded as well.
        /// </summary>
        public AbstractCodecAttributeInfo(System.Type type, string name, string id, bool hidden, bool isComplex,
                                          bool isPublic, bool isSerializationHidden, string propName, bool isInternal, bool hasDefalutValue,
                                          bool canBeDuplicated)
                : base(type, name, id, hidden, isComplex, isPublic, isSerializationHidden, propName, isInternal, hasDefalutValue, canBeDuplicated)
        {
        }

        public AbstractCodecAttributeInfo(System.Type type, string name, string id, bool hidden, bool isComplex,
                                          bool isPublic, bool isSerializationHidden, string propName, bool isInternal)
            : base(type, name, id, hidden, isComplex, isPublic, isSerializationHidden, propName, isInternal)
        {
        }
    }

    /// <summary>
    /// Attribute description that builds a new T codec for each use; isComplex is always passed to
    /// the base as false.
    /// </summary>
    public class CodecAttributeInfo<T> : AbstractCodecAttributeInfo, ILazyParsingPossible
        where T : class, ICustomTypeCodec, new()
    {
        /// <summary>
        /// These shorter overloads always pass lazyPossible as false.
        /// </summary>
        public CodecAttributeInfo(System.Type type, string name, string id, bool hidden, bool isComplex, bool isPublic,
                                  bool isSerializationHidden)
            : this(type, name, id, hidden, isComplex, isPublic, false, isSerializationHidden)
        {
        }

        /// <summary>
        /// Same argument order as the six-argument AttributeInfo constructor; the attribute stays public.
        /// </summary>
        public CodecAttributeInfo(System.Type type, string name, string id, bool hidden, bool isComplex,
                                  bool isSerializationHidden)
            : this(type, name, id, hidden, isComplex, true, isSerializationHidden)
        {
        }

        /// <summary>
        /// Same as the three-argument AttributeInfo constructor: not hidden, not complex, public.
        /// </summary>
        public CodecAttributeInfo(System.Type type, string name, string id)
            : this(type, name, id, false, false, true, false)
        {
        }

        /// <summary>
        /// Inserts false for lazyPossible right after isPublic, so the call lands on the
        /// constructor that takes propName, isInternal and hasDefalutValue.
        /// </summary>
        public CodecAttributeInfo(System.Type type, string name, string id, bool hidden, bool isComplex, bool isPublic,
                                  bool isSerializationHidden, string propName, bool isInternal, bool hasDefalutValue)
            : this(type, name, id, hidden, isComplex, isPublic, false, isSerializationHidden, propName, isInternal, hasDefalutValue)
        {
        }

        /// <summary>
        /// Like the previous overload, with canBeDuplicated forwarded too.
        /// </summary>
        public CodecAttributeInfo(System.Type type, string name, string id, bool hidden, bool isComplex, bool isPublic,
                                  bool isSerializationHidden,
                                  string propName, bool isInternal, bool hasDefalutValue, bool canBeDuplicated)
            : this(type, name, id, hidden, isComplex, isPublic, false, isSerializationHidden, propName, isInternal, hasDefalutValue, canBeDuplicated)
        {
        }

        public CodecAttributeInfo(System.Type type, string name, string id, bool hidden, bool isComplex, bool isPublic,
                                  bool isSerializationHidden, string propName, bool isInternal)
            : this(type, name, id, hidden, isComplex, isPublic, false, isSerializationHidden, propName, isInternal)
        {
        }

        /// <summary>
        /// lazyPossible comes just before isSerializationHidden, and both are bool. Swapping them
        /// still compiles: (…, isPublic: true, true, false) allows lazy parsing and leaves
        /// serialization visible, while (…, true, false, true) does the reverse.
        /// </summary>
        public CodecAttributeInfo(System.Type type, string name, string id, bool hidden, bool isComplex, bool isPublic,
                                  bool lazyPossible, bool isSerializationHidden)
            : base(type, name, id, hidden, false, isPublic, isSerializationHidden)
        {
            // A throwaway codec instance is created only to read its log type.
            attrLogType = new T().GetLogType();
            // Only the constructors assign this field; LazyParsingPossible reports it.
            this.lazyPossible = lazyPossible;
        }

        /// <summary>
        /// Also forwards the property name, internal flag and default-value flag. As in the other
        /// base-calling constructors, isComplex is dropped in favour of false.
        /// </summary>
        public CodecAttributeInfo(System.Type type, string name, string id, bool hidden, bool isComplex, bool isPublic,
                                  bool lazyPossible, bool isSerializationHidden,
                                  string propName, bool isInternal, bool hasDefalutValue)
            : base(type, name, id, hidden, false, isPublic, isSerializationHidden, propName, isInternal, hasDefalutValue)
        {
            attrLogType = new T().GetLogType();
            this.lazyPossible = lazyPossible;
        }

        /// <summary>
        /// The widest form, which also forwards canBeDuplicated to the base.
        /// </summary>
        public CodecAttributeInfo(System.Type type, string name, string id, bool hidden, bool isComplex, bool isPublic,
                                  bool lazyPossible, bool isSerializationHidden,
                                  string propName, bool isInternal, bool hasDefalutValue, bool canBeDuplicated)
            : base(type, name, id, hidden, false, isPublic, isSerializationHidden, propName, isInternal, hasDefalutValue, canBeDuplicated)
        {
            attrLogType = new T().GetLogType();
            this.lazyPossible = lazyPossible;
        }

        /// <summary>
        /// Forwards the property name and internal flag without a default-value flag.
        /// </summary>
        public CodecAttributeInfo(System.Type type, string name, string id, bool hidden, bool isComplex, bool isPublic,
                                  bool lazyPossible, bool isSerializationHidden,
                                  string propName, bool isInternal)
            : base(type, name, id, hidden, false, isPublic, isSerializationHidden, propName, isInternal)
        {
            attrLogType = new T().GetLogType();
            this.lazyPossible = lazyPossible;
        }

        /// <summary>
        /// Only this overload sets reverse; codecs built from it are switched to the reverse
        /// direction when they support BiDirectionCodecSupport.
        /// </summary>
        public CodecAttributeInfo(System.Type type, string name, string id, bool hidden, bool isComplex, bool isPublic,
                                  bool lazyPossible, bool isSerializationHidden,
                                  bool reverse)
            : base(type, name, id, hidden, false, isPublic, isSerializationHidden)
        {
            // The new() constraint lets T be built here, so T's constructor runs once just to
            // obtain the log type.
            attrLogType = new T().GetLogType();
            this.lazyPossible = lazyPossible;
            // _reverse is readonly and is assigned only here, so every other constructor leaves it
            // false.
            _reverse = reverse;
        }

        /// <summary>
        /// Always true for this class, so callers that check HasCodec will go on to call
        /// CreateCodec.
        /// </summary>
        public override bool HasCodec
        {
            get { return true; }
        }

        /// <summary>
        /// Each call returns a fresh codec, with reverse applied first and then this description
        /// attached when the codec accepts one.
        /// </summary>
        public override ICustomTypeCodec CreateCodec()
        {
            // A new T per call means codecs never share state, and each caller gets its own
            // instance.
            var i = new T();
            if (_reverse)
            {
                // A codec type that does not implement BiDirectionCodecSupport ignores the reverse
                // setting without error.
                var codecBi = i as BiDirectionCodecSupport;
                if (codecBi != null)
                {
                    codecBi.Reverse();
                }
            }
            // The attribute info is attached after Reverse, so the codec receives this description
            // in its final direction.
            var attributeCode = i as IAttributeCodec;
            if (attributeCode != null)
            {
                attributeCode.SetAttributeInfo(this);
            }
            return i;
        }

        /// <summary>
        /// Matches by type only, so any instance of T counts as the same codec.
        /// </summary>
        public override bool IsSameCodec(object o)
        {
            // The is test also accepts subclasses of T, and it returns false for null.
            return o is T;
        }

        /// <summary>
        /// Implements ILazyParsingPossible from the flag that the constructors set.
        /// </summary>
        public bool LazyParsingPossible { get { return lazyPossible; } }
        private bool lazyPossible;
        private readonly bool _reverse;
    }
}
