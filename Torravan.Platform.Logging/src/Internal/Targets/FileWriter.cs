/*
 * Writes text lines to a single file through a CountingTextWriter wrapped around a StreamWriter. A
 * caller sets FileName and, if needed, AppendToFile, Encoding and FlushWriter, then calls
 * ActivateOptions. ActivateOptions resolves the full path, closes any writer already open and
 * opens the file. Write then adds one line per message until Dispose closes the writer.
 * ActivateOptions and Write both check the shared isDisposed flag, and any failure while opening
 * the file surfaces as a LoggerException.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Text;

using Torravan.Platform.Commons.Logging;

namespace Torravan.Platform.Logging.Internal.Targets
{
    internal sealed class FileWriter : AbstractLogEnabled, IDisposable
    {
        #region  Fields and properties

        /// <summary>
        /// Set only by Dispose and never cleared. It is volatile so that a thread calling Write or
        /// ActivateOptions sees a disposal done on another thread.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1805:DoNotInitializeUnnecessarily")]
        private volatile bool isDisposed = false;

        #region AbstractLogEnabled methods

        /// <summary>
        /// Rejects a null logger before handing it to the base class.
        /// </summary>
        protected override void OnEnableLogging(ILogger logger)
        {
            if (logger == null)
            {
                throw new ArgumentNullException("logger");
            }

            base.OnEnableLogging(logger);
        }

        #endregion

        /// <summary>
        /// By default the file is overwritten on open, every line is flushed and text is encoded
        /// with Encoding.Default. FileName has no default, so ActivateOptions throws until it is
        /// set.
        /// </summary>
        public FileWriter()
        {
            AppendToFile = false;
            FlushWriter = true;
            Encoding = System.Text.Encoding.Default;
        }

        public bool AppendToFile { get; set; }

        public System.Text.Encoding Encoding { get; set; }

        public string FileName { get; set; }

        public bool FlushWriter { get; set; }

        /// <summary>
        /// Null until ActivateOptions opens a file, and set back to null whenever the writer is
        /// closed; Write throws a LoggerException while it is null.
        /// </summary>
        public CountingTextWriter CountingWriter { get; private set; }

        #endregion

        public void ActivateOptions()
        {
            if (isDisposed)
            {
                throw new ObjectDisposedException("File writer");
            }

            if (string.IsNullOrEmpty(this.FileName))
            {
                throw new LoggerException("FileAppender: File option not set for file writer.");
            }

            // The name is trimmed before path resolution, so " logs/app.log " resolves as
            // "logs/app.log".
            this.FileName = Helpers.ConvertToFullPath(this.FileName.Trim());

            if (this.FileName != null)
            {
                // Opening goes through Reset first, so calling ActivateOptions again closes the
                // old writer before switching files.
                SafeOpenFile(this.FileName, this.AppendToFile);
            }
            else
            {
                throw new LoggerException(@"FileAppender: File option not set for appender file appender.");
            }
        }

        public void Write(string message)
        {
            // A null message is ignored even after disposal, because this check comes before the
            // disposed check.
            if (message == null)
            {
                return;
            }

            if (isDisposed)
            {
                throw new ObjectDisposedException("File writer");
            }

            if (this.CountingWriter == null)
            {
                throw new LoggerException(@"!!the actual file writer is null!!");
            }

            this.CountingWriter.WriteLine(message);

            // With FlushWriter on, each line reaches the file stream at once, at the cost of one
            // flush per message.
            if (this.FlushWriter)
            {
                this.CountingWriter.Flush();
            }
        }


        /// <summary>
        /// Every failure from OpenFile is wrapped in a LoggerException that names the file and the
        /// append flag, including the LoggerException that DoOpenFile already throws.
        /// </summary>
        private void SafeOpenFile(string fileName, bool append)
        {
            try
            {
                OpenFile(fileName, append);
            }
            catch (Exception e)
            {
                throw new LoggerException("OpenFile(" + fileName + "," + append + ") call failed.", e);
            }
        }

        private void OpenFile(string fileName, bool append)
        {
            // Reset clears FileName along with the writer, so the arguments are written back right
            // after it.
            this.Reset();
            this.FileName = fileName;
            this.AppendToFile = append;
            var fileStream = DoOpenFile(fileName, append);
            this.SetQWForFiles(fileStream);
        }

        private static FileStream DoOpenFile(string fileName, bool append)
        {
            try
            {
                var dir = Path.GetDirectoryName(fileName);
                // The directory is created on demand, so a path into a folder that does not exist
                // yet still opens.
                if (!Directory.Exists(dir))
                {
                    Directory.CreateDirectory(dir);
                }

                // Create truncates an existing file to zero length, while Append keeps its content
                // and writes after it.
                var mode = append ? FileMode.Append : FileMode.Create;

                // FileShare.Read lets other processes read the log while this stream holds write
                // access.
                return new FileStream(fileName, mode, FileAccess.Write, FileShare.Read);
            }
            catch (Exception e)
            {
                throw new LoggerException("Unable to open file " + fileName + ". ", e);
            }
        }

        private void SetQWForFiles(Stream fileStream)
        {
            this.CountingWriter = new CountingTextWriter(new StreamWriter(fileStream, this.Encoding));
        }

        private void CloseWriter()
        {
            if (this.CountingWriter != null)
            {
                try
                {
                    this.CountingWriter.Close();
                }
                catch (LoggerException e)
                {
                    this.Logger.Error("Error closing file writer: " + e);
                }
                finally
                {
                    // Clearing the writer in finally means a failed close still leaves no writer
                    // behind, so later Write calls throw instead of reusing it.
                    this.CountingWriter = null;
                }
            }
        }

        private void Reset()
        {
            this.CloseWriter();
            this.FileName = null;
        }

        #region  IDisposable implementation

        public void Dispose()
        {
            if (!isDisposed)
            {
                try
                {
                    Reset();
                }
                catch (Exception ex)
                {
                    throw new LoggerException("Error closing file writer", ex);
                }
                finally
                {
                    // Set in finally, so the writer counts as disposed even if closing throws, and
                    // a second Dispose does nothing.
                    isDisposed = true;
                }
            }
        }

        #endregion
    }
}
