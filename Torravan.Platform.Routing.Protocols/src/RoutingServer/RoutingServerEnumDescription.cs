/*
 * Gives text descriptions for values of five RoutingServer enums. The enum is picked by exact type
 * equality, then the value is cast and matched. Every branch shown returns the empty string, so
 * any enum type or value, known or not, gives "".
 */
namespace Torravan.Platform.Routing.Protocols.RoutingServer
{
    public class RoutingServerEnumDescription
    {
        /// <summary>
        /// The int is cast to the enum without a range check; a value outside the named members,
        /// such as 99 for ClientType, skips the switch and reaches the return that follows it.
        /// </summary>
        public static string GetDescription(System.Type enumType, int value)
        {
            if (typeof(Torravan.Platform.Routing.Protocols.RoutingServer.ClientType).Equals(enumType))
            {
                switch ((ClientType)value)
                {
                    case ClientType.Generic:
                        return "";

                    case ClientType.Ide:
                        return "";
                }
                return "";
            }

            // Any ErrorCode not listed in the cases still gives "" through the return after the
            // switch.
            if (typeof(Torravan.Platform.Routing.Protocols.RoutingServer.ErrorCode).Equals(enumType))
            {
                switch ((ErrorCode)value)
                {
                    case ErrorCode.NoError:
                        return "";

                    case ErrorCode.SyntaxError:
                        return "";

                    case ErrorCode.NotOwner:
                        return "";

                    case ErrorCode.NotUser:
                        return "";

                    case ErrorCode.NotAvailable:
                        return "";

                    case ErrorCode.IOError:
                        return "";

                    case ErrorCode.MaxClients:
                        return "";

                    case ErrorCode.Rejected:
                        return "";

                    case ErrorCode.DefaultRouting:
                        return "";

                    case ErrorCode.NoCall:
                        return "";
                }
                return "";
            }

            if (typeof(Torravan.Platform.Routing.Protocols.RoutingServer.CallType).Equals(enumType))
            {
                switch ((CallType)value)
                {
                    case CallType.Unknown:
                        return "";

                    case CallType.Internal:
                        return "";

                    case CallType.Inbound:
                        return "";

                    case CallType.Outbound:
                        return "";

                    case CallType.Consult:
                        return "";
                }
                return "";
            }

            if (typeof(Torravan.Platform.Routing.Protocols.RoutingServer.RoutingPointStatus).Equals(enumType))
            {
                switch ((RoutingPointStatus)value)
                {
                    case RoutingPointStatus.Released:
                        return "";

                    case RoutingPointStatus.Loaded:
                        return "";
                }
                return "";
            }

            if (typeof(Torravan.Platform.Routing.Protocols.RoutingServer.StatisticUsage).Equals(enumType))
            {
                switch ((StatisticUsage)value)
                {
                    case StatisticUsage.Any:
                        return "";

                    case StatisticUsage.Min:
                        return "";

                    case StatisticUsage.Max:
                        return "";
                }
                return "";
            }

            // Types other than the five listed, including non-enum types, end here.
            return "";
        }
    }
}
