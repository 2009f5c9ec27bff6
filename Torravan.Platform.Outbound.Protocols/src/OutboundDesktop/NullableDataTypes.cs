using Torravan.Platform.Commons.Collections;

namespace Torravan.Platform.Outbound.Protocols.OutboundDesktop
{
	/// <summary>
	/// <para>Encypsulates the parameters for nullable CampaignMode parameter.</para>
	/// </summary>
	[EnumType(typeof(CampaignMode))]
	public class NullableCampaignMode: NullableEnum
	{
	    
		/// <summary>
		/// <para>Constructs a new instance of this class.</para>
		/// </summary>
		public NullableCampaignMode()
		{

		}
        
		/// <summary>
		/// <para>Constructs a new instance of this class.</para>
		/// </summary>
		public NullableCampaignMode(CampaignMode v):base(v)
		{

		}
	    
        /// <summary>
		/// <para>Cast operator.</para>
		/// </summary> 
        public static explicit operator CampaignMode(NullableCampaignMode n)
        {
            return (CampaignMode)n.val;
        }

        /// <summary>
		/// <para>Cast operator.</para>
		/// </summary> 
        public static implicit operator NullableCampaignMode(CampaignMode val)
        {
            // Every enum value converts to a new, non-null instance, so assigning a plain
            // CampaignMode always produces a set value; only the parameterless constructor leaves
            // it unset.
            return new NullableCampaignMode(val);
        }
	}
    /// <summary>
    /// <para>Encypsulates the parameters for nullable CallbackType parameter.</para>
    /// </summary>
    [EnumType(typeof(CallbackType))]
    public class NullableCallbackType : NullableEnum
    {
        
        /// <summary>
        /// <para>Constructs a new instance of this class.</para>
        /// </summary>
        public NullableCallbackType()
        {

        }
        
        /// <summary>
        /// <para>Constructs a new instance of this class.</para>
        /// </summary>
        public NullableCallbackType(CallbackType v):base(v)
        {

        }

        /// <summary>
        /// <para>Cast operator.</para>
        /// </summary> 
        public static explicit operator CallbackType(NullableCallbackType n)
        {
            // Casting a null reference throws NullReferenceException, so callers check for null
            // first, as the converters do.
            return (CallbackType)n.val;
        }

        /// <summary>
        /// <para>Cast operator.</para>
        /// </summary> 
        public static implicit operator NullableCallbackType(CallbackType val)
        {
            // Converts implicitly, which lets converters return CallbackType members where a
            // NullableCallbackType is declared.
            return new NullableCallbackType(val);
        }
    }
    /// <summary>
    /// <para>Encypsulates the parameters for nullable Treatment parameter.</para>
    /// </summary>
    [EnumType(typeof(Treatment))]
    public class NullableTreatment : NullableEnum
    {
        
        /// <summary>
        /// <para>Constructs a new instance of this class.</para>
        /// </summary>
        public NullableTreatment()
        {

        }
        
        /// <summary>
        /// <para>Constructs a new instance of this class.</para>
        /// </summary>
        public NullableTreatment(Treatment v):base(v)
        {

        }

        /// <summary>
        /// <para>Cast operator.</para>
        /// </summary> 
        public static explicit operator Treatment(NullableTreatment n)
        {
            // Casting a null reference throws NullReferenceException, so callers check for null
            // first.
            return (Treatment)n.val;
        }

        /// <summary>
        /// <para>Cast operator.</para>
        /// </summary> 
        public static implicit operator NullableTreatment(Treatment val)
        {
            // Wrapping a Treatment always yields a set, non-null instance.
            return new NullableTreatment(val);
        }
    }
    /// <summary>
    /// <para>Encypsulates the parameters for nullable CallResult parameter.</para>
    /// </summary>
    [EnumType(typeof(CallResult))]
    public class NullableCallResult : NullableEnum
    {
        
        /// <summary>
        /// <para>Constructs a new instance of this class.</para>
        /// </summary>
        public NullableCallResult()
        {

        }
        
        /// <summary>
        /// <para>Constructs a new instance of this class.</para>
        /// </summary>
        public NullableCallResult(CallResult v):base(v)
        {

        }

        /// <summary>
        /// <para>Cast operator.</para>
        /// </summary> 
        public static explicit operator CallResult(NullableCallResult n)
        {
            // Casting a null reference throws NullReferenceException, so callers check for null
            // first.
            return (CallResult)n.val;
        }

        /// <summary>
        /// <para>Cast operator.</para>
        /// </summary> 
        public static implicit operator NullableCallResult(CallResult val)
        {
            // Wrapping a CallResult always yields a set, non-null instance;
            // CallResultEnumConverter relies on this to return casted integers.
            return new NullableCallResult(val);
        }
    }
    /// <summary>
    /// <para>Encypsulates the parameters for nullable ChainAttribute parameter.</para>
    /// </summary>
    [EnumType(typeof(ChainAttribute))]
    public class NullableChainAttribute : NullableEnum
    {
        
        /// <summary>
        /// <para>Constructs a new instance of this class.</para>
        /// </summary>
        public NullableChainAttribute()
        {

        }
        
        /// <summary>
        /// <para>Constructs a new instance of this class.</para>
        /// </summary>
        public NullableChainAttribute(ChainAttribute v):base(v)
        {

        }

        /// <summary>
        /// <para>Cast operator.</para>
        /// </summary> 
        public static explicit operator ChainAttribute(NullableChainAttribute n)
        {
            // Casting a null reference throws NullReferenceException, so callers check for null
            // first.
            return (ChainAttribute)n.val;
        }

        /// <summary>
        /// <para>Cast operator.</para>
        /// </summary> 
        public static implicit operator NullableChainAttribute(ChainAttribute val)
        {
            // Wrapping a ChainAttribute always yields a set, non-null instance.
            return new NullableChainAttribute(val);
        }
    }
    /// <summary>
    /// <para>Encypsulates the parameters for nullable RecordStatus parameter.</para>
    /// </summary>
    [EnumType(typeof(RecordStatus))]
    public class NullableRecordStatus : NullableEnum
    {
        
        /// <summary>
        /// <para>Constructs a new instance of this class.</para>
        /// </summary>
        public NullableRecordStatus()
        {

        }
        
        /// <summary>
        /// <para>Constructs a new instance of this class.</para>
        /// </summary>
        public NullableRecordStatus(RecordStatus v):base(v)
        {

        }

        /// <summary>
        /// <para>Cast operator.</para>
        /// </summary> 
        public static explicit operator RecordStatus(NullableRecordStatus n)
        {
            // Casting a null reference throws NullReferenceException, so callers check for null
            // first.
            return (RecordStatus)n.val;
        }

        /// <summary>
        /// <para>Cast operator.</para>
        /// </summary> 
        public static implicit operator NullableRecordStatus(RecordStatus val)
        {
            // Wrapping a RecordStatus always yields a set, non-null instance, even for numbers
            // that match no declared member.
            return new NullableRecordStatus(val);
        }
    }
    /// <summary>
    /// <para>Encypsulates the parameters for nullable PhoneType parameter.</para>
    /// </summary>
    [EnumType(typeof(PhoneType))]
    public class NullablePhoneType : NullableEnum
    {
        
        /// <summary>
        /// <para>Constructs a new instance of this class.</para>
        /// </summary>
        public NullablePhoneType()
        {

        }
        
        /// <summary>
        /// <para>Constructs a new instance of this class.</para>
        /// </summary>
        public NullablePhoneType(PhoneType v):base(v)
        {

        }

        /// <summary>
        /// <para>Cast operator.</para>
        /// </summary> 
        public static explicit operator PhoneType(NullablePhoneType n)
        {
            // Casting a null reference throws NullReferenceException, so callers check for null
            // first.
            return (PhoneType)n.val;
        }

        /// <summary>
        /// <para>Cast operator.</para>
        /// </summary> 
        public static implicit operator NullablePhoneType(PhoneType val)
        {
            // Wrapping a PhoneType always yields a set, non-null instance, even for numbers that
            // match no declared member.
            return new NullablePhoneType(val);
        }
    }
    /// <summary>
    /// <para>Encypsulates the parameters for nullable RecordType parameter.</para>
    /// </summary>
    [EnumType(typeof(RecordType))]
    public class NullableRecordType : NullableEnum
    {
        
        /// <summary>
        /// <para>Constructs a new instance of this class.</para>
        /// </summary>
        public NullableRecordType()
        {

        }
        
        /// <summary>
        /// <para>Constructs a new instance of this class.</para>
        /// </summary>
        public NullableRecordType(RecordType v):base(v)
        {

        }

        /// <summary>
        /// <para>Cast operator.</para>
        /// </summary> 
        public static explicit operator RecordType(NullableRecordType n)
        {
            // Casting a null reference throws NullReferenceException, so callers check for null
            // first.
            return (RecordType)n.val;
        }

        /// <summary>
        /// <para>Cast operator.</para>
        /// </summary> 
        public static implicit operator NullableRecordType(RecordType val)
        {
            // Wrapping a RecordType always yields a set, non-null instance, even for numbers that
            // match no declared member.
            return new NullableRecordType(val);
        }
    }
}
