/*
 * Wraps an ApplicationStatus in a NullableEnum; enum values convert implicitly into a new wrapper,
 * and the explicit cast back reads the base's stored val.
 */
using Torravan.Platform.Commons.Collections;

namespace Torravan.Platform.Management.Protocols
{
    class NullableAppStatus : NullableEnum
    {

        public NullableAppStatus()
        {
        }

        public NullableAppStatus(ApplicationStatus v)
            : base(v)
        {
        }

        public static explicit operator ApplicationStatus(NullableAppStatus n)
        {
            return (ApplicationStatus)n.val;
        }

        public static implicit operator NullableAppStatus(ApplicationStatus val)
        {
            // Each conversion allocates a fresh wrapper, so an ApplicationStatus can be passed
            // wherever this type is expected.
            return new NullableAppStatus(val);
        }

    }
}
