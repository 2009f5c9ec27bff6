/*
 * Stores connection options through a pluggable reader, writer and decryptor, and falls back to an
 * internal in-memory store. Writes go to the custom writer first and reach the fallback only when
 * it is absent or returns false. Reads use the custom reader and fall back when it yields null.
 * When both a decryptor and a callback are set, GetOption decrypts the stored value, hands the
 * characters to the callback, then zeroes them. Clone copies each component while keeping
 * instances that were shared still shared.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Torravan.Platform.Commons.Connection.Configuration
{
    public sealed class CustomPropertyConfiguration : AbstractConnectionConfiguration
    {
        /// <summary>
        /// Every non-null name ever passed to SetOption. Setting a value to null does not remove
        /// the name; ToString skips names that now read as null.
        /// </summary>
        private readonly HashSet<string> _options = new HashSet<string>();

        /// <summary>
        /// Receives the option name and the decrypted characters. The array is zeroed as soon as
        /// the callback returns, so the callback must copy anything it needs to keep.
        /// </summary>
        public Action<string, char[]> DecriptionCallback { internal get; set; }

        private IPropertyReader _propertyReader;
        private IPropertyWriter _propertyWriter;
        private IPropertyDecryptor _propertyDecryptor;
        private DefaultPropertyReaderWriter _defaultPropertyReaderWriter = new DefaultPropertyReaderWriter();

        /// <summary>
        /// Reader and writer are the same fallback store. With no decryptor, GetOption never
        /// decrypts.
        /// </summary>
        public CustomPropertyConfiguration()
        {
            _propertyReader = _defaultPropertyReaderWriter;
            _propertyWriter = _propertyReader as IPropertyWriter;
            _propertyDecryptor = null;
        }

        /// <summary>
        /// The decryptor stays null, so no decryption happens. A null reader or writer leaves that
        /// direction to the fallback store alone.
        /// </summary>
        public CustomPropertyConfiguration(IPropertyReader propertyReader, IPropertyWriter propertyWriter)
        {
            _propertyReader = propertyReader;
            _propertyWriter = propertyWriter;
        }

        public CustomPropertyConfiguration(IPropertyReader propertyReader, IPropertyWriter propertyWriter, IPropertyDecryptor propertyDecryptor, Action<string, char[]> decriptionCallback)
        {
            _propertyReader = propertyReader;
            _propertyWriter = propertyWriter;
            _propertyDecryptor = propertyDecryptor;
            DecriptionCallback = decriptionCallback;
        }


        /// <summary>
        /// Wraps the three delegates in one object that acts as reader, writer and decryptor. A
        /// null delegate makes its operation decline (null read, false write, null decrypt), so the
        /// fallback store is used instead.
        /// </summary>
        public CustomPropertyConfiguration(
            Func<string, string> getFunc
            , Func<string, string, bool> setFunc
            , Func<string, string, char[]> decryptFunc
            , Action<string, char[]> decriptionCallback
            )
        {
            var srwwithd = new PropertyReadWriteHandler(
                getFunc
                , setFunc
                , decryptFunc
                );

            _propertyReader = srwwithd;
            _propertyWriter = srwwithd;
            _propertyDecryptor = srwwithd;
            DecriptionCallback = decriptionCallback;
        }

        public override void SetOption(string name, string strValue)
        {
            if (name != null) _options.Add(name);
            // For example, if setFunc returns false for "tls", the value is kept in the fallback
            // store. When the writer accepts, the fallback is not touched, so an older fallback
            // value resurfaces if the reader later returns null.
            if (_propertyWriter != null && _propertyWriter.SetProperty(name, strValue)) return;
            _defaultPropertyReaderWriter.SetProperty(name, strValue);
        }

        internal string ReadOption(string name)
        {
            var retVal = _propertyReader == null ? null : _propertyReader.GetProperty(name);
            if (retVal == null) retVal = _defaultPropertyReaderWriter.GetProperty(name);
            return retVal;
        }

        public override string GetOption(string name, string defaultValue)
        {
            string retVal = ReadOption(name);
            if (retVal == null) return defaultValue;
            // A local copy is taken so the checked callback is the same one that gets invoked,
            // even if the property is reassigned meanwhile.
            var callbackCopy = DecriptionCallback;
            // The caller always receives the stored string; the decrypted form only ever reaches
            // the callback.
            if (_propertyDecryptor == null || callbackCopy == null) return retVal;
            var secret = _propertyDecryptor.Decrypt(name, retVal);
            if (secret == null) return retVal;
            try
            {
                callbackCopy(name, secret);
            }
            catch (Exception ex)
            {
                // Callback exceptions are logged and swallowed, so the buffer is still zeroed and
                // the value is still returned.
                if (Logger != null && Logger.IsErrorEnabled) Logger.Error("Exception was thrown inside property's decryption callback.", ex);
            }

            for (var i = 0; i < secret.Length; i++) secret[i] = '\0';
            return retVal;
        }

        public override object Clone()
        {
            var retVal = new CustomPropertyConfiguration();

            retVal._defaultPropertyReaderWriter = _defaultPropertyReaderWriter.Clone() as DefaultPropertyReaderWriter;

            // The reference checks keep sharing intact. With the delegate constructor, reader,
            // writer and decryptor are one object; the copy gets one clone of it, and its writer
            // and decryptor point to that same clone.
            if (ReferenceEquals(_propertyReader, _defaultPropertyReaderWriter)) retVal._propertyReader = retVal._defaultPropertyReaderWriter;
            else retVal._propertyReader = _propertyReader == null ? null : _propertyReader.Clone() as IPropertyReader;

            if (ReferenceEquals(_propertyReader, _propertyWriter)) retVal._propertyWriter = retVal._propertyReader as IPropertyWriter;
            else retVal._propertyWriter = _propertyWriter == null ? null : _propertyWriter.Clone() as IPropertyWriter;

            if (ReferenceEquals(_propertyReader, _propertyDecryptor)) retVal._propertyDecryptor = retVal._propertyReader as IPropertyDecryptor;
            else if (ReferenceEquals(_propertyWriter, _propertyDecryptor)) retVal._propertyDecryptor = retVal._propertyWriter as IPropertyDecryptor;
            else retVal._propertyDecryptor = _propertyDecryptor == null ? null : _propertyDecryptor.Clone() as IPropertyDecryptor;

            retVal.DecriptionCallback = DecriptionCallback;
            foreach (var option in _options) retVal._options.Add(option);
            return retVal;
        }

        public override string ToString()
        {
            var sbuilder = new StringBuilder();
            sbuilder.Append("Configuration: \n");

            foreach (var option in _options)
            {
                var val = ReadOption(option);
                // Masks the value stored under the key used by TlsCertificatePswd.
                if (val != null) sbuilder.AppendFormat("    '{0}' = {1}\n", option, option == "certificate_pwd" ? "******" : val);
            }
            return sbuilder.ToString();
        }

        /// <summary>
        /// Accepts every write, so a value reaching it is always kept; a null value removes the
        /// entry from the underlying table. Decrypt always returns null.
        /// </summary>
        private class DefaultPropertyReaderWriter : IPropertyReader, IPropertyWriter, IPropertyDecryptor, ICloneable
        {
            private PropertyConfiguration _configuration = new PropertyConfiguration();

            public object Clone()
            {
                return new DefaultPropertyReaderWriter { _configuration = _configuration == null ? null : _configuration.Clone() as PropertyConfiguration };
            }

            public char[] Decrypt(string key, string value)
            {
                return null;
            }

            public bool SetProperty(string key, string value)
            {
                _configuration.SetOption(key, value);
                return true;
            }

            public string GetProperty(string key)
            {
                return _configuration.GetOption(key);
            }
        }

        private class PropertyReadWriteHandler : IPropertyReader, IPropertyWriter, IPropertyDecryptor, ICloneable
        {
            private readonly Func<string, string> _getFunc;
            private readonly Func<string, string, bool> _setFunc;
            private readonly Func<string, string, char[]> _decryptFunc;

            public PropertyReadWriteHandler(
                Func<string, string> getFunc
                , Func<string, string, bool> setFunc
                , Func<string, string, char[]> decryptFunc
                )
            {
                _getFunc = getFunc;
                _setFunc = setFunc;
                _decryptFunc = decryptFunc;
            }

            public object Clone()
            {
                // A shallow copy, so the clone shares the same delegates.
                return MemberwiseClone();
            }

            public char[] Decrypt(string key, string value)
            {
                if (_decryptFunc != null) return _decryptFunc(key, value);
                return null;
            }

            public bool SetProperty(string key, string value)
            {
                return _setFunc != null && _setFunc(key, value);
            }

            public string GetProperty(string key)
            {
                if (_getFunc != null) return _getFunc(key);
                return null;
            }
        }
    }
}
