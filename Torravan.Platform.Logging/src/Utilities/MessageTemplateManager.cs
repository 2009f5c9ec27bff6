using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

using Torravan.Platform.Commons.Logging;
using Torravan.Platform.Logging.Internal;
using System.Diagnostics.CodeAnalysis;

namespace Torravan.Platform.Logging.Utilities
{
    /// <summary>
    /// The <see cref="MessageTemplateManager"/> is a class for loading and keeping LMS files and their templates data (message id,
    /// text and related information). You can use this class in your own components to localize log messages, for example. 
    /// <para>
    /// Each LMS file has a format like the following:
    /// </para>
    /// <code>
    /// # Some comments
    /// # Different comments start with # and will be ignored within the loading process
    /// 
    /// # The header with info on LMS content defines:
    /// 
    /// # - ID is a name of LMS file header used for identification
    /// # - Purpose is the application type(s) for which this log messages file is intended
    /// # - Number is the version number of this log messages file
    /// # - Name is the title of this log messages file
    /// # - Version is the version number format for this log message file, which states the format in which versions of this file should be specified.
    /// 
    /// # Below defined header with value:
    /// 
    /// # - Application that requires server where information will be collected and where threshold will be enforced.
    /// # - Version 5.0.101.4
    /// # - LMS File Purpose : Application Management
    /// # - LMS File Name: Common Log Messages
    /// # - LMS File Version: 1.0
    ///
    ///    ID         |   Purpose                         |   Number |  Name                   |   Version
    /// -----------------------------------------------------------------------------------------------------
    /// MsgIdentifier | See Above                         |  1.0     | Common Log Messages     | 1.0
    /// 
    /// # The string with log ids definitions:
    /// 
    /// # - MsgId is the message id number. Together with the application type and version, this uniquely
    ///             identifies a log message description
    /// # - Level is the message type Std, Trace, Debug Interaction, Interaction, Alarm, Alert or Log. 
    ///            (This is the same as for configuration file severity levels) (case ignored)
    /// # - Name is the name to associate with the log message ID number
    /// # - Format defined entire message. Can include Java MessageFormat style placeholders like {0}
    /// 
    /// # Below defined template for log message with id 1006 and parameter userName
    ///  
    ///MsgId|Level| Name        | Format (don’t left these comments in the actual file!)
    ///-----+-----+-------------+-------------------------------------------------------
    ///1006 | Log | STR_USERADD | "Userid {0} has been created"
    /// </code>
    /// </summary>
    [SuppressMessageAttribute("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
    public sealed class MessageTemplateManager : AbstractLogEnabled
    {
        /// <summary>
        /// Enable Logging and bottom up propagation.
        /// </summary>
        /// <param name="logger">Logger</param>
        protected override void OnEnableLogging(ILogger logger)
        {
            // A null logger is rejected here before it reaches the base class.
            if (logger == null)
            {
                throw new ArgumentNullException("logger");
            }
            base.OnEnableLogging(logger);
        }

        readonly List<LmsFileHeader> _loadedHeaders = new List<LmsFileHeader>();
        readonly Dictionary<int, LmsMessageTemplate> _loadedTemplates = new Dictionary<int, LmsMessageTemplate>();

        SafeLoadPolicyWrapper _loadPolicyWrapper = new SafeLoadPolicyWrapper(new DefaultLmsFileLoadPolicy());

        /// <summary>
        /// Gets or sets the load policy.
        /// </summary>
        /// <value>The load policy.</value>
        public ILmsFileLoadPolicy LoadPolicy
        {
            get
            {
                // This returns the wrapped policy, not the wrapper, so callers get back what they
                // set.
                return _loadPolicyWrapper.ImplPolicy;
            }

            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }
                // A value that is already a wrapper is kept as is, so the policy is not wrapped
                // twice.
                _loadPolicyWrapper = value as SafeLoadPolicyWrapper ?? new SafeLoadPolicyWrapper(value);
            }
        }

        /// <summary>
        /// Gets an list of <see cref="LmsFileHeader"/>, which represents all LMS file headers loaded to this manager. You can use
        /// this list to select LMS files and return them to inner loading mechanism. Returned list is read only.
        /// </summary>
        /// <value>The headers.</value>
        public ICollection<LmsFileHeader> Headers
        {
            get
            {
                // The read-only view reflects headers added by later loads.
                return _loadedHeaders.AsReadOnly();
            }
        }

        /// <summary>
        /// Gets the loaded headers.
        /// </summary>
        /// <value>The loaded headers.</value>
        internal IList<LmsFileHeader> LoadedHeaders
        {
            get
            {
                // Unlike Headers, this returns the mutable list itself.
                return _loadedHeaders;
            }
        }

        /// <summary>
        /// Gets the template set.
        /// </summary>
        /// <value>The templates.</value>
        public ICollection<LmsMessageTemplate> Templates
        {
            get
            {
                // This is a live view of the dictionary values. Enumerating it while a load adds
                // templates throws.
                return _loadedTemplates.Values;
            }
        }

        /// <summary>
        /// Loads the templates from file.
        /// </summary>
        /// <param name="fileName">name of file to load template from.</param>
        /// <exception cref="LoggerException">if incorrect header or strings in file</exception>
        /// <exception cref="LoggerException">if unable to load from specified file</exception>
        public void LoadFrom(string fileName)
        {
            if (!File.Exists(fileName))
            {
                // The file's existence is checked before opening, so a missing file gives this
                // message rather than an IOException.
                throw new LoggerException(
                    string.Format(new CultureInfo("en-US", false), "The specified file '{0}'  not found", fileName));
            }

            try
            {
                using (var reader = new StreamReader(fileName))
                {
                    LoadFrom(reader);
                }
            }
            catch (IOException ioex)
            {
                throw new LoggerException(
                    string.Format(CultureInfo.InvariantCulture, "Error reading file '{0}' ", fileName),
                    ioex.InnerException);
            }
            catch (LoggerException ex)
            {
                throw new LoggerException(
                    string.Format(CultureInfo.InvariantCulture, "The file '{0}' has incorrect format", fileName),
                    ex.InnerException);
            }
        }

        /// <summary>
        /// Loads the templates from text reader.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <exception cref="LoggerException">if incorrect header or strings in file</exception>
        /// <exception cref="LoggerException">if error occured while reading from TextReader</exception>
        public void LoadFrom(TextReader reader)
        {
            try
            {
                string firstLine;
                string dummy;
                string s;
                // Blank lines and '#' comment lines before the header are skipped. The loop repeats
                // only while the line read equals the empty string or starts with '#'. A null at end
                // of stream ends the loop, because Equals(null) is false. A line of only spaces is
                // not skipped and goes on to header parsing.
                do
                {
                    dummy = string.Empty;
                    s = reader.ReadLine();
                    firstLine = s;
                }
                while (dummy.Equals(s) || (s != null && s.TrimStart().StartsWith("#", StringComparison.Ordinal)));

                // Null here means the reader held nothing but empty or '#' comment lines, so the
                // header check covers both an empty file and a missing header.
                if (string.IsNullOrEmpty(firstLine))
                {
                    throw new LoggerException("Error: Valid header expected to be first non-empty string");
                }

                // The header is parsed before the policy is asked, so a malformed header throws
                // even if the policy would have rejected the file.
                LmsFileHeader header = ParseHeader(firstLine);

                // The policy sees the headers of files it accepted earlier, through a read-only
                // view. A rejected file returns without reading its template lines and without
                // recording its header.
                if (!_loadPolicyWrapper.LoadFile(Headers, header))
                {
                    return;
                }

                // The header is recorded before any template line is read. If reading fails part
                // way, the header stays listed with only the templates read so far.
                _loadedHeaders.Add(header);

                DoLoadTemplates(reader);
            }
            catch (IOException ioex)
            {
                throw new LoggerException("Error reading from textReader", ioex);
            }
            catch (ArgumentOutOfRangeException aoex)
            {
                throw new LoggerException("Error reading from textReader", aoex);
            }
        }

        private void DoLoadTemplates(TextReader reader)
        {
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                try
                {
                    LmsMessageTemplate template = ParseLogTemplateLine(line);

                    if (template == null)
                    {
                        continue;
                    }
                    // When an id is already loaded, the earlier template wins unless the policy
                    // asks for replacement. The policy flag is read again for every line.
                    // Exceptions from that getter are not wrapped by the wrapper.
                    if (!_loadedTemplates.ContainsKey(template.Id) || _loadPolicyWrapper.ReplacePreviouslyLoadedTemplate)
                    {
                        _loadedTemplates[template.Id] = template;
                    }
                }
                catch (LoggerException ex)
                {
                    // A bad line is logged and skipped so that one malformed entry does not
                    // discard the whole file.
                    Logger.ErrorFormat(
                        "String skipped due to error while parsing string of lms file {0}",
                        ex.Message);
                    // do not throw here, we just need to skip current string
                }
            }
        }

        /// <summary>
        /// Gets the log message template.
        /// </summary>
        /// <param name="id">The group id of LMS templates.</param>
        /// <returns>LmsMessageTemplate which represents template with specified id. Then ID cannot
        /// be found, throws ArgumentException</returns>
        /// <exception cref="ArgumentException">throws when ID is not found</exception>
        public LmsMessageTemplate GetTemplate(int id)
        {
            LmsMessageTemplate template;
            if (TryGetTemplate(id, out template))
            {
                return template;
            }
            // Callers that expect a missing id should use TryGetTemplate or ContainsTemplate
            // instead.
            throw new ArgumentException("Template with specified key [" + id + "] not found");
        }

        /// <summary>
        /// Determines whether this instance contains specified template.
        /// </summary>
        /// <param name="id">The template id.</param>
        /// <returns>
        /// 	<c>true</c> if this instance contains specified template
        /// 	; otherwise, <c>false</c>.
        /// </returns>
        public bool ContainsTemplate(int id)
        {
            return _loadedTemplates.ContainsKey(id);
        }

        /// <summary>
        /// Adds the specified template to this list.
        /// </summary>
        /// <param name="template">Template to add</param>
        public void Add(LmsMessageTemplate template)
        {
            // Unlike loading from a file, this throws on a duplicate id and never consults the
            // policy.
            _loadedTemplates.Add(template.Id, template);
        }

        /// <summary>
        /// Removes the specified id from this list.
        /// </summary>
        /// <param name="id">template id to remove</param>
        public bool Remove(int id)
        {
            return _loadedTemplates.Remove(id);
        }

        /// <summary>
        /// Tries the get a template with specified id.
        /// </summary>
        /// <param name="id">The template id.</param>
        /// <param name="template">Returned template.</param>
        /// <returns><c>true</c> if specified template exists; otherwise, <c>false</c>.</returns>
        public bool TryGetTemplate(int id, out LmsMessageTemplate template)
        {
            return _loadedTemplates.TryGetValue(id, out template);
        }

        private static bool IsLmsLevelCorrect(LmsBasedLogLevel loglevel)
        {
            return Helpers.GetSupportedVals<LmsBasedLogLevel>().Contains(loglevel);
        }

        private static LmsMessageTemplate ParseLogTemplateLine(string line)
        {
            if (string.IsNullOrEmpty(line))
            {
                return null;
            }

            string lineTrim = line.Trim();
            if (string.IsNullOrEmpty(lineTrim))
            {
                return null;
            }

            // Only lines whose trimmed text starts with ';' or '#' are treated as comments here. Any
            // other non-empty line must have at least four '|'-separated fields.
            if (lineTrim.StartsWith(";", StringComparison.OrdinalIgnoreCase) || lineTrim.StartsWith("#", StringComparison.Ordinal))
            {
                return null;
            }

            // The untrimmed line is split, so fields keep their surrounding spaces. Fields after
            // the fourth are ignored, so a '|' inside the format text cuts it short. For example,
            // "1006 | Log | STR | a|b" gives Format " a".
            string[] arr = line.Split(new[] { '|' });

            if (arr.Length < 4)
            {
                string error = string.Format(CultureInfo.InvariantCulture,
                    "string [{0}] in lms file has incorrect format: less than 4 groups found", line);
                throw new LoggerException(error);
            }

            LmsMessageTemplate template = new LmsMessageTemplate();

            try
            {
                // The level is parsed before the id. A line with both a bad level and a bad id
                // reports the level error.
                template.Level = (LmsBasedLogLevel)Enum.Parse(typeof(LmsBasedLogLevel), arr[1], true);
            }
            catch (ArgumentException)
            {
                string error = string.Format(CultureInfo.InvariantCulture,
                    "string [{0}] in lms file has incorrect format: unknown Verbose [{1}]", line, arr[1]);
                throw new LoggerException(error);
            }

            // Enum.Parse also accepts numeric strings, so "42" parses to an undefined value. This
            // check rejects any value outside the supported set.
            if (!IsLmsLevelCorrect(template.Level))
            {
                string error = string.Format(CultureInfo.InvariantCulture,
                    "string [{0}] in lms file has incorrect format: unknown Verbose [{1}]", line, arr[1]);
                throw new LoggerException(error);
            }

            template.Name = arr[2];
            template.Format = arr[3];

            try
            {
                // int.Parse with default styles allows leading and trailing whitespace, so " 1006
                // " is read as 1006. A value beyond the int range raises OverflowException, which
                // is reported separately.
                template.Id = int.Parse(arr[0], CultureInfo.InvariantCulture);
            }
            catch (FormatException)
            {
                string error = string.Format(CultureInfo.InvariantCulture,
                    "string [{0}] in lms file has incorrect format: unknown ID format [{1}]", line, arr[0]);
                throw new LoggerException(error);
            }
            catch (OverflowException)
            {
                string error = string.Format(CultureInfo.InvariantCulture,
                    "string [{0}] in lms file has incorrect format: unknown ID - too long [{1}]", line, arr[0]);
                throw new LoggerException(error);
            }

            return template;
        }

        private static LmsFileHeader ParseHeader(string header)
        {
            LmsFileHeader ret = new LmsFileHeader();

            string error = "the header of lms file has incorrect format: " + header;

            string[] splits = header.Split(new[] { '|' });

            //the header must consist of 5 entries: id, purpose, number, name and version
            if (splits.Length < 5)
            {
                throw new LoggerException(error);
            }

            // Each of the first five fields must contain non-whitespace text. Fields after the
            // fifth are ignored. The stored values keep their surrounding spaces.
            for (int i = 0; i < 5; i++)
            {
                if (string.IsNullOrEmpty(splits[i]))
                {
                    throw new LoggerException(error);
                }
                if (string.IsNullOrEmpty(splits[i].Trim()))
                {
                    throw new LoggerException(error);
                }
            }

            ret.Id = splits[0];
            ret.Purpose = splits[1];
            ret.Number = splits[2];
            ret.Name = splits[3];
            ret.Version = splits[4];

            return ret;
        }

        /// <summary>
        /// Clears fields.
        /// </summary>
        public void Clear()
        {
            // Headers are cleared together with templates, so a policy consulted on a later load
            // sees no earlier files.
            _loadedTemplates.Clear();
            _loadedHeaders.Clear();
        }

        #region Nested classes: for avoiding due policy bugs

        /// <summary>
        /// The <see cref="SafeLoadPolicyWrapper"/> class is a wrapper of <see cref="ILmsFileLoadPolicy"/> to wrap exceptions throwed
        /// by policy implementation.
        /// </summary>
        private sealed class SafeLoadPolicyWrapper : ILmsFileLoadPolicy
        {
            private readonly ILmsFileLoadPolicy _loadPolicy;

            /// <summary>
            /// Initializes a new instance of the <see cref="SafeLoadPolicyWrapper"/> class.
            /// </summary>
            /// <param name="loadPolicy">The load policy to wrap.</param>
            public SafeLoadPolicyWrapper(ILmsFileLoadPolicy loadPolicy)
            {
                if (loadPolicy == null)
                {
                    throw new ArgumentNullException("loadPolicy");
                }
                _loadPolicy = loadPolicy;
            }

            /// <summary>
            /// Gets the wrapped policy implementation.
            /// </summary>
            /// <value>The impl policy.</value>
            public ILmsFileLoadPolicy ImplPolicy
            {
                get
                {
                    return _loadPolicy;
                }
            }

            /// <summary>
            /// Determines whether to load file with specified loaded headers and header for loading.
            /// </summary>
            /// <param name="loadedHeaders">The loaded headers.</param>
            /// <param name="lmsFileHeaderToLoad">The LMS file header to load.</param>
            /// <returns><c>true</c> if file should be loaded; otherwise, <c>false</c>.</returns>
            public bool LoadFile(ICollection<LmsFileHeader> loadedHeaders,
                                 LmsFileHeader lmsFileHeaderToLoad)
            {
                try
                {
                    return _loadPolicy.LoadFile(loadedHeaders, lmsFileHeaderToLoad);
                }
                catch (Exception ex)
                {
                    // Any exception from the policy surfaces as LoggerException, with the original
                    // kept as the inner exception.
                    throw new LoggerException("Exception thrown by ILoggerPolicy", ex);
                }
            }

            /// <summary>
            /// Determines whether to  Replaces previously loaded template.
            /// </summary>
            /// <value>
            /// 	<c>true</c> replace; <c>false</c> not replace.
            /// </value>
            public bool ReplacePreviouslyLoadedTemplate
            {
                get
                {
                    return _loadPolicy.ReplacePreviouslyLoadedTemplate;
                }
            }

        }
        #endregion
    }
}
