/*
 * Wraps another TextWriter, passing every write through and keeping a running total of the bytes
 * those characters take in the inner writer's encoding. Errors from the inner writer on write,
 * close or dispose are rethrown as LoggerException, with the original as the inner exception.
 * Flush passes straight through. Inherited overloads such as WriteLine end up in one of the
 * overridden Write methods, so their output is counted too.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;
using Torravan.Platform.Logging.Internal;

namespace Torravan.Platform.Logging.Internal.Targets
{
    internal sealed class CountingTextWriter : TextWriter
    {
        /// <summary>
        /// Grows with every counted write and is never reset. It excludes any encoding preamble the
        /// inner writer emits, because GetByteCount does not include one.
        /// </summary>
        private long bytesCount;

        private readonly TextWriter writer;

        /// <summary>
        /// The base is given the invariant culture, but FormatProvider is overridden to report the
        /// inner writer's provider.
        /// </summary>
        public CountingTextWriter(TextWriter writer) : base(CultureInfo.InvariantCulture)
        {
            this.writer = writer;
        }

        public override Encoding Encoding
        {
            get { return writer.Encoding; }
        }

        public override IFormatProvider FormatProvider
        {
            get
            {
                return writer.FormatProvider;
            }
        }

        public override string NewLine
        {
            get { return writer.NewLine; }
            set{ writer.NewLine = value; }
        }

        public long Count
        {
            get { return bytesCount; }
        }

        public override void Close()
        {
            try
            {
                writer.Close();
            }
            catch (Exception e)
            {
                throw new LoggerException("Failed to close.", e);
            }
        }

        /// <summary>
        /// Only the inner writer is disposed, and with disposing false nothing is released.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    writer.Dispose();
                }
                catch (Exception e)
                {
                    throw new LoggerException("Error disposing writer ", e);
                }
            }
        }

        public override void Flush()
        {
            writer.Flush();
        }

        /// <summary>
        /// Each character is counted on its own: with UTF-8, 'é' adds 2 and 'a' adds 1. The count
        /// grows only after the inner write succeeds.
        /// </summary>
        public override void Write(char value)
        {
            try
            {
                writer.Write(value);
                bytesCount += Encoding.GetByteCount(new[] { value });
            }
            catch (Exception ex)
            {
                throw new LoggerException("Failed to write [" + value + "].", ex);
            }
        }

        public override void Write(string value)
        {
            // Null or empty strings are skipped before they reach the inner writer.
            if (string.IsNullOrEmpty(value))
                return;
            try
            {
                writer.Write(value);
                bytesCount += Encoding.GetByteCount(value);
            }
            catch (Exception ex)
            {
                throw new LoggerException("Failed to write [" + value + "].", ex);
            }
        }

        public override void Write(char[] buffer, int index, int count)
        {
            // A zero or negative count returns without writing or counting.
            if (count <= 0)
                return;

            try
            {
                writer.Write(buffer, index, count);
                bytesCount += Encoding.GetByteCount(buffer, index, count);
            }
            catch (Exception ex)
            {
                throw new LoggerException("Failed to write buffer.", ex);
            }
        }
    }
}
