/*
 * Supplies prime numbers. GetPrime returns the smallest entry of a fixed table that is at least
 * min, and past the table's end it tests odd numbers one at a time with IsPrime.
 */
using System;
using System.Runtime.ConstrainedExecution;

namespace Torravan.Platform.Commons.Collections.Internal
{
    internal static class PrimeHelpers
    {
        /// <summary>
        /// Ascending, so the first value not below min is also the smallest such value in the
        /// table.
        /// </summary>
        internal static readonly int[] Primes = new int[] {
            3, 5, 7, 11, 13, 17, 23, 29, 37, 43, 53, 61, 71, 83, 97, 113, 131,  149, 173, 197, 223, 251, 283, 331, 373, 421, 479, 541, 613, 691, 787,  887, 1009, 1151, 1297, 1471, 1657, 1867, 2111, 2377, 2677, 3019, 3407,  3833, 4327, 4871, 5483, 6173, 6947, 7817, 8803, 9907, 11149, 12547,  14143, 15913, 17903, 20143, 22669, 25523, 28723, 32321, 36373, 40927,  46049, 51817, 58309, 65599, 73819, 83047, 93463, 105167, 118343, 133153,  149803, 168533, 189613, 213319, 239999, 270001, 303767, 341743, 384469,  432539, 486617, 547453, 615887, 692893, 779507, 876947, 986567,  1109891, 1248631, 1404721, 1580339, 1777891, 2000143, 2250163, 2531443,  2847893, 3203909, 3604417, 4054987, 4561877, 5132117, 5773679, 6495389,  7307323, 8220743, 9248339, 10404403, 11704963, 13168091, 14814103,  16665881, 18749123, 21092779, 23729411, 26695609, 30032573, 33786659,  38010019, 42761287, 48106453, 54119761, 60884741, 68495347, 77057297,  86689469, 97525661, 109716379, 123430961, 138859837, 156217333,  175744531, 197712607, 222426683, 250230023
        };

        [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
        internal static bool IsPrime(int candidate)
        {
            // Odd candidates are tried against odd divisors 3, 5, 7 and so on up to the integer
            // square root; 91 has root 9 and fails at 7.
            if ((candidate & 1) != 0)
            {
                int maxDivisor = (int)Math.Sqrt((double)candidate);
                for (int i = 3; i <= maxDivisor; i += 2)
                {
                    if ((candidate % i) == 0)
                    {
                        return false;
                    }
                }
                return true;
            }
            // Of the even numbers only 2 counts as prime.
            if (candidate != 2)
            {
                return false;
            }
            return true;
        }

        [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
        internal static int GetPrime(int min)
        {

            // min 100 returns 113, and any min up to 3 returns 3.
            for (int i = 0; i < PrimeHelpers.Primes.Length; i++)
            {
                int prime = PrimeHelpers.Primes[i];
                if (prime >= min)
                {
                    return prime;
                }
            }
            // min|1 starts at the next odd number when min is even and at min itself when min is
            // odd, then steps by 2 so even numbers are never tested.
            for (int j = min | 1; j < 2147483647; j += 2)
            {
                if (PrimeHelpers.IsPrime(j))
                {
                    return j;
                }
            }
            return min;
        }
    }
}
