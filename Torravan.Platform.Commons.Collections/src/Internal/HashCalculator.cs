using System;
using System.Security.Cryptography;
using System.Threading;

namespace Torravan.Platform.Commons.Collections.Internal
{
    /// <summary>
    /// Calculates the MD5 or SHA1 hash of a specified byte array
    /// </summary>
    public static class HashCalculator
    {
        /// <summary>
        /// How many times calculator was used.
        /// </summary>
        private static long _countUsed = 0;

        /// <summary>
        /// How many times MD5 was used to hashing calculation.
        /// </summary>
        private static long _countUsedMD5 = 0;

        /// <summary>
        /// How many times SHA1 was used to hashing calculation.
        /// </summary>
        private static long _countUsedSHA1 = 0;

        /// <summary>
        /// Caught exceptions.
        /// </summary>
        private static long _countExceptions = 0;

        #region Hash cryptography object support

        /// <summary>
        /// Store MD5 hashing algorithm instance.
        /// </summary>
        private static readonly HashAlgorithm HashMD5 = CreateMD5Instance();

        /// <summary>
        /// Locker for the hashing algorithm objects.
        /// </summary>
        private static readonly object _lockObject = new object();

        /// <summary>
        /// Store SHA1 hashing algorithm instance.
        /// </summary>
        private static readonly HashAlgorithm HashSHA1 = CreateSHA1Instance();

        /// <summary>
        /// Creates MD5 algorithm instance.
        /// </summary>
        /// <returns>MD5 instance or null.</returns>
        private static HashAlgorithm CreateMD5Instance()
        {
            try
            {
                // A failure to create the algorithm leaves it null, and ComputeHash then skips
                // MD5.
                return MD5.Create();
            }
            catch (Exception)
            {
                Interlocked.Increment(ref _countExceptions);
            }
            return null;
        }

        /// <summary>
        /// Creates SHA1 algorithm instance.
        /// </summary>
        /// <returns>SHA1 instance or null.</returns>
        private static HashAlgorithm CreateSHA1Instance()
        {
            try
            {
                return SHA1.Create();
            }
            catch (Exception)
            {
                Interlocked.Increment(ref _countExceptions);
            }
            return null;
        }
        
        /// <summary>
        /// Computes the MD5 hash value for the specified byte array.
        /// </summary>
        /// <param name="value">The byte array containing data.</param>
        /// <returns>Hash value array or null if exception has been thrown.</returns>
        private static byte[] ComputeMD5(byte[] value)
        {
            // With no MD5 instance this returns null, so ComputeHash falls through to SHA1 without
            // counting an MD5 use.
            if (HashMD5 == null)
            {
                return null;
            }

            Interlocked.Increment(ref _countUsedMD5);
            
            try
            {
                return HashMD5.ComputeHash(value);
            }
            catch (Exception)
            {
                Interlocked.Increment(ref _countExceptions);
            }

            return null;
        }

        /// <summary>
        /// Computes the SHA1 hash value for the specified byte array.
        /// </summary>
        /// <param name="value">The byte array containing data.</param>
        /// <returns>Hash value array or incoming data if exception has been thrown.</returns>
        private static byte[] ComputeSHA1(byte[] value)
        {
            if (HashSHA1 == null)
            {
                // Here, unlike MD5, failure returns the input unchanged, so callers can get
                // unhashed data back.
                return value;
            }
            
            Interlocked.Increment(ref _countUsedSHA1);

            try
            {
                return HashSHA1.ComputeHash(value);
            }
            catch (Exception)
            {
                Interlocked.Increment(ref _countExceptions);
            }

            return value;
        }

        /// <summary>
        /// Computes the MD5 or SHA1 hash value for the specified byte array.
        /// </summary>
        /// <param name="value">The byte array containing data.</param>
        /// <returns>Hash value array or incoming data if hashing has failed.</returns>
        public static byte[] ComputeHash(byte[] value)
        {
            Interlocked.Increment(ref _countUsed);
            
            // The shared HashAlgorithm instances are not used concurrently, so every computation
            // runs under one lock. SHA1 is tried only when MD5 gives null.
            lock (_lockObject)
            {
                return ComputeMD5(value)
                       ?? ComputeSHA1(value);
            }
        }
        
        #endregion
        
        /// <summary>
        /// How many times calculator was used.
        /// </summary>
        public static long CallsNumber
        {
            get
            {
                return Interlocked.Read(ref _countUsed);
            }
        }

        /// <summary>
        /// How many times MD5 was used to hashing calculation.
        /// </summary>
        public static long CallsNumberMD5
        {
            get
            {
                return Interlocked.Read(ref _countUsedMD5);
            }
        }

        /// <summary>
        /// How many times SHA1 was used to hashing calculation.
        /// </summary>
        public static long CallsNumberSHA1
        {
            get
            {
                return Interlocked.Read(ref _countUsedSHA1);
            }
        }

        /// <summary>
        /// How many times calculator threw an exception.
        /// </summary>
        public static long CountExceptions
        {
            get
            {
                return Interlocked.Read(ref _countExceptions);
            }
        }
    }
}
