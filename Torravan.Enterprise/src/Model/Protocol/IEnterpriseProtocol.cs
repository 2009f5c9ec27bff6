using Torravan.Enterprise.Model.Attributes;
using Torravan.Enterprise.Model.Channel;
using Torravan.Platform.ApplicationBlocks.Commons.Protocols;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Torravan.Enterprise.Model.Protocol
{
	/// <summary>
	/// Groups ordered protocol requests under one name and the media it supports.
	/// </summary>
	public interface IEnterpriseProtocol
	{
		/// <summary>
		/// The protocol name
		/// </summary>
		string Name { get; }

		/// <summary>
		/// Indicate which media protocols the protocol can interoperate.
		/// </summary>
		MediaType MediaSupport { get; }

		/// <summary>
		/// Ordered request list.
		/// </summary>
		ICollection<IProtocolRequest> ListProtocols { get; }

        /// <summary>
        /// Returns this protocol so calls can be chained.
        /// </summary>
        IEnterpriseProtocol Add(IEnumerable<IProtocolRequest> protocols);

        IEnterpriseProtocol Add(IProtocolRequest protocol);

		IEnterpriseProtocol Remove(IProtocolRequest protocol);

		/// <summary>
		/// Looks a request up by its Name.
		/// </summary>
		IProtocolRequest GetProtocolRequest(string name);

		IProtocolRequest GetProtocolRequest(string name, bool enableSwitchAbstraction);
	}

	/// <summary>
	/// A named, typed value carried by a protocol request.
	/// </summary>
	public interface IParam
	{
		/// <summary>
		/// Name of the parameter, must unique in a protocol request. 
		/// </summary>
		string Name { get; }

		/// <summary>
		/// The type that Set accepts and Get returns.
		/// </summary>
		Type ParamType();

		/// <summary>
		/// Returns this parameter so calls can be chained.
		/// </summary>
		IParam Set(object data);

		object Get();
	}

	/// <summary>
	/// Interaction Media type.
	/// Does NOT depend on specified switch type.
	/// </summary>
	[Flags]
	public enum MediaType
	{
		/// <summary>
		/// Zero is also the default of an unset field.
		/// </summary>
		Unknown = 0,
		Voice = 0x01,
		/// <summary>
		/// Chat is bit 0x20, not 0x02, so Voice | Chat is 0x21.
		/// </summary>
		Chat = 0x0020,
		/// <summary>
		/// Custom and All share 0xffff and are the same value, so Custom also contains the Voice
		/// and Chat bits.
		/// </summary>
		Custom = 0xffff,

		All = 0xffff,
		Im = 0x0040,
		Invalid = Unknown,
		Undefined = Unknown,
		VoiceCall = Voice,
		Email = 0x0080,
		CallBack = 0x0100,
	}


	/// <summary>
	/// Interaction Media direction.
	/// Does NOT depend on specified switch type.
	/// </summary>
	public enum MediaDirectionType
	{
		Unknown = 0,
		In = 1,
		Out = 2,
		MDTNone = Unknown,
		MDTInbound = In,
		MDTOutbound = Out,
		Inbound = In,
		Outbound = Out
	}

	/// <summary>
	/// Values are explicit. A new model needs a new number, and existing numbers must keep their
	/// meaning.
	/// </summary>
	public enum SwitchModelType
	{
		Unknown = 0,
		AlcatelOxeClassic = 1,
		AlcatelOxeSubstitute = 2,
		AlcatelOxeEmulated = 3,
		LucentDefinityG3 = 4,
		NortelDMS100 = 5,
		SelrebexSip = 6,
		AspectCallCenter = 7,
		CiscoCM = 8,
		IntecomIBX80 = 9,
		EricssonMD110 = 10,
		NortelDMS100PDNMode = 11,
		NortelSymposium = 12,
		NortelMeridian = 13,
		NortelMeridianCallCenter = 14,
		NEC = 15,
		NECSV7000 = 16,
		RockwellSpectrum = 17,
		SiemensHicom300E = 18,
		SiemensHicom300H = 19,
		SiemensHiPath4000 = 20,
		SelrebexSip_804 = 21,
        CiscoCM_8 = 22,
        CiscoCM_812 = 23
		
	}
}
