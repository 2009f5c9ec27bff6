/*
 * Converts strings to and from hex text using a 128-bit AES transform in ECB mode. The algorithm
 * object is created once per instance with a fixed key and IV. Encrypt turns text into bytes with
 * the given encoding (or Encoding.Default), encrypts them and writes each byte as two uppercase
 * hex digits. Decrypt reverses those steps, so both sides must use the same encoding.
 */
using System;
using System.Text;
using System.Security.Cryptography;
using Torravan.Platform.Commons.Protocols;

namespace Torravan.Platform.Configuration.Protocols.Internal.Codecs
{
	class AesUtility
	{
		/// <summary>
		/// Tries RijndaelManaged first. If that throws, as can happen when FIPS mode is enforced,
		/// it falls back to AesCryptoServiceProvider, and if that also fails it throws a
		/// ProtocolException wrapping the first error.
		/// </summary>
		static SymmetricAlgorithm CreateAes()
		{
			SymmetricAlgorithm m = null;
			try
			{
				m = new System.Security.Cryptography.RijndaelManaged();
				return m;
			}
			catch (Exception ex)
			{
				try
				{
					m = new System.Security.Cryptography.AesCryptoServiceProvider();
					return m;
				}
				catch (Exception)
				{
					throw new ProtocolException("This version of OS can not be used with enabled FIPS alghorithms.", ex);
				}
			}
		}

		/// <summary>
		/// Field initializers run before the constructor body, so each instance gets its own
		/// algorithm object before the sizes and key are set.
		/// </summary>
		SymmetricAlgorithm aes = CreateAes();

		internal AesUtility()
		{
			aes.KeySize = 128;
			aes.BlockSize = 128;
			aes.Mode = CipherMode.ECB;

			// key placeholder: set the 16-byte shared key here
			aes.Key = new Byte[] { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };
			// The IV must be BlockSize / 8 = 16 bytes long, matching the block size set above.
			aes.IV = new Byte[] { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };
		}

		internal string Decrypt(string encryptedString)
		{
			return Decrypt(encryptedString, null);
		}

		internal string Decrypt(string encryptedString, Encoding encoding)
		{
		    // Two hex characters make one byte, so an odd trailing character is ignored.
		    Byte[] encrypted = new Byte[encryptedString.Length / 2];
		    char[] encryptedChars = encryptedString.ToCharArray();
		    int i;
		    int x = 0;
		    for (i = 0; i < encryptedString.Length / 2; i++)
		    {
		        // A character at or above 'A' is read as a letter digit (char - 'A' + 10),
		        // anything else as a decimal digit. For example, "3F" gives 3 * 16 + 15 = 63.
		        x = encryptedChars[i * 2] >= 'A' ? (encryptedChars[i * 2] - 'A' + 10) * 16 : (encryptedChars[i * 2] - '0') * 16;
		        x += encryptedChars[i * 2 + 1] >= 'A' ? encryptedChars[i * 2 + 1] - 'A' + 10 : encryptedChars[i * 2 + 1] - '0';
		        encrypted[i] = (Byte)x;
		    }

		    ICryptoTransform decryptor = this.aes.CreateDecryptor();
		    // A new decryptor is created for each call and disposed afterwards.
		    Byte[] decrypted = decryptor.TransformFinalBlock(encrypted, 0, encryptedString.Length / 2);

		    decryptor.Dispose();

		    if (encoding == null)
		    {
		        return Encoding.Default.GetString(decrypted);
		    }
		    else
		    {
		        return encoding.GetString(decrypted);
		    }
		}

		internal string Encrypt(string decryptedString)
		{
			return Encrypt(decryptedString, null);
		}

		/**
		 * Encrypt string using AES/ECB/PKCS7Padding with 128 bit key and 128 bit IV.
		 * 
		 * @param decryptedString String to encrypt.
		 * @return Encrypted string.
		 */
		internal string Encrypt(string decryptedString, Encoding encoding)
		{
			// Null input is encrypted as the empty string.
			if (decryptedString == null)
			        decryptedString = string.Empty;

		    ICryptoTransform encryptor = this.aes.CreateEncryptor();
			byte[] cryptBytes = (encoding != null) ? encoding.GetBytes(decryptedString) : Encoding.Default.GetBytes(decryptedString);
			Byte[] encrypted = encryptor.TransformFinalBlock(cryptBytes, 0, cryptBytes.Length);

			char[] chars = new char[encrypted.Length * 2];

		    // convert an array to hex numeric string
		    int i;
		    int x;
		    for (i = 0; i < encrypted.Length; i++)
		    {
		        // Each byte is split into high and low nibbles. For example, 171 gives 171 >> 4 =
		        // 10, which is 'A', and 171 & 15 = 11, which is 'B', so the output is "AB".
		        x = encrypted[i] >> 4;
		        chars[i * 2] = x > 9 ? (char)('A' + x - 10) : (char)('0' + x);
		        x = encrypted[i] & 0xF;
		        chars[i * 2 + 1] = x > 9 ? (char)('A' + x - 10) : (char)('0' + x);
		    }

			StringBuilder sb = new System.Text.StringBuilder(encrypted.Length * 2);

			for (int j = 0; j < encrypted.Length * 2; j++)
			{
			    sb.Append(chars[j]);
			}

			encryptor.Dispose();

			return sb.ToString();
		}
	}
}
