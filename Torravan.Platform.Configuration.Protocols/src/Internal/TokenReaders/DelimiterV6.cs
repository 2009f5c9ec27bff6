/*
 * Nine delimiter kinds with implicit values 0 to 8, Binary first and String last.
 */
namespace Torravan.Platform.Configuration.Protocols.Internal.TokenReaders
{
	enum DelimiterV6
	{
		Binary,
		ItemEnd,
		KvlistStart,
		KvlistEnd,
		ListStart,
		ListEnd,
		ClassStart,
		ClassEnd,
		String
	};

}
