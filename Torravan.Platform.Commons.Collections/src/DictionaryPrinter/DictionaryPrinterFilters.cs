namespace Torravan.Platform.Commons.Collections.DictionaryPrinter
{
	using System;
	using System.Globalization;
	using System.Text;

	using Torravan.Platform.Commons.Collections;

	using IDictionary = System.Collections.IDictionary;

	/// <summary>
	/// DictionaryPrinter filters
	/// </summary>
	internal class DictionaryPrinterFilters
	{
		/// <summary>
		/// Default filter
		/// </summary>
		internal static IKeyValuePrinterFilter DefaultFilter = new CopyFilter();

		/// <summary>
		/// Key-Value printer filter interface
		/// </summary>
		internal interface IKeyValuePrinterFilter
		{
			/// <summary>
			/// Called on string value
			/// </summary>
			/// <param name="config">local configuration</param>
			/// <param name="key">key name</param>
			/// <param name="value">string value</param>
			void OnString(LocalConfiguration config, string key, string value);

			/// <summary>
			/// Called on utf value
			/// </summary>
			/// <param name="config">local configuration</param>
			/// <param name="key">key name</param>
			/// <param name="value">utf value</param>
			void OnUftValue(LocalConfiguration config, string key, UtfValue value);

			/// <summary>
			/// Called on integer value
			/// </summary>
			/// <param name="config">local configuration</param>
			/// <param name="key">key name</param>
			/// <param name="value">integer value</param>
			void OnInteger(LocalConfiguration config, string key, int value);

			/// <summary>
			/// Called on binary value
			/// </summary>
			/// <param name="config">local configuration</param>
			/// <param name="key">key name</param>
			/// <param name="value">binary value</param>
			void OnBinary(LocalConfiguration config, string key, byte[] value);

			/// <summary>
			/// Called on list value
			/// </summary>
			/// <param name="config">local configuration</param>
			/// <param name="key">key name</param>
			/// <param name="value">list value</param>
			void OnDictionary(LocalConfiguration config, String key, IDictionary value);

			/// <summary>
			/// Called on unknown value
			/// </summary>
			/// <param name="config">local configuration</param>
			/// <param name="key">key name</param>
			/// <param name="value">unknown value</param>
			void OnUnknown(LocalConfiguration config, String key, object value);
		}

		/// <summary>
		/// Base filter implementation 
		/// </summary>
		internal abstract class BaseFilter : IKeyValuePrinterFilter
		{
			/// <summary>
			/// Binary values longer than this many bytes are cut when a caller asks for truncation;
			/// OnBinary here passes truncate false, so the full array is printed.
			/// </summary>
			internal const int MaxBinaryTruncatedLength = 256;

			/// <summary>
			/// Appends keys to output buffer
			/// </summary>
			/// <param name="config">local configuration</param>
			/// <param name="key">key name</param>
			protected void AppendKey(LocalConfiguration config, string key)
			{
				// Every entry starts on a new line at the current indent, so key output never
				// joins the previous entry's text.
				StringBuilder buf = config.Builder;
				buf.AppendLine();
				config.Identer.AppendIndent(buf);
				AppendKeyValue(config, key);
			}

			/// <summary>
			/// Appends type of value to output buffer
			/// </summary>
			/// <param name="config">local configuration</param>
			/// <param name="type">type of value</param>
			protected virtual void AppendType(LocalConfiguration config, string type)
			{
				// Produces text like " [str] = " between key and value; SuppressFilter overrides
				// it to a single space so the type name is hidden.
				config.Builder.Append(" [").Append(type).Append("] = ");
			}

			/// <summary>
			/// Appends key to output buffer
			/// </summary>
			/// <param name="config">local configuration</param>
			/// <param name="key">key name</param>
			protected virtual void AppendKeyValue(LocalConfiguration config, string key)
			{
				// Kept separate from AppendKey so decorators can wrap only the quoted key without
				// touching the newline and indent.
				config.Builder.Append("'").Append(key).Append("'");
			}

			/// <summary>
			/// Appends string value to output buffer
			/// </summary>
			/// <param name="config">local configuration</param>
			/// <param name="value">string value</param>
			protected virtual void AppendStringValue(LocalConfiguration config, string value)
			{
				config.Builder.Append("\"").Append(value).Append("\"");
			}

			/// <summary>
			/// Called on string value
			/// </summary>
			/// <param name="config">local configuration</param>
			/// <param name="key">key name</param>
			/// <param name="value">string value</param>
			public virtual void OnString(LocalConfiguration config, string key, string value)
			{
				AppendKey(config, key);
				AppendType(config, "str");
				// GetValue runs before AppendStringValue, so masking subclasses change the text
				// while the quotes still come from here.
				AppendStringValue(config, GetValue(value));
			}

			/// <summary>
			/// Called on utf value
			/// </summary>
			/// <param name="config">local configuration</param>
			/// <param name="key">key name</param>
			/// <param name="value">utf value</param>
			public virtual void OnUftValue(LocalConfiguration config, string key, UtfValue value)
			{
				AppendKey(config, key);
				AppendType(config, "unicode");
				AppendStringValue(config, GetValue(value));
			}

			/// <summary>
			/// Called on integer value
			/// </summary>
			/// <param name="config">local configuration</param>
			/// <param name="key">key name</param>
			/// <param name="value">integer value</param>
			public virtual void OnInteger(LocalConfiguration config, string key, int value)
			{
				AppendKey(config, key);
				AppendType(config, "int");
				// Integers go through AppendValue, not AppendStringValue, so they print without
				// quotes.
				AppendValue(config, GetValue(value));
			}

			/// <summary>
			/// Called on binary value
			/// </summary>
			/// <param name="config">local configuration</param>
			/// <param name="key">key name</param>
			/// <param name="value">binary value</param>
			public virtual void OnBinary(LocalConfiguration config, string key, byte[] value)
			{
				AppendKey(config, key);
				AppendType(config, "bstr");
				AddValue(config, value, false, MaxBinaryTruncatedLength);
			}

			/// <summary>
			/// Called on list value
			/// </summary>
			/// <param name="config">local configuration</param>
			/// <param name="key">key name</param>
			/// <param name="value">list value</param>
			public virtual void OnDictionary(LocalConfiguration config, String key, IDictionary value)
			{
				AppendKey(config, key);
				AppendType(config, "list");
				// The key is passed on so the child configuration can be created for this nested
				// list.
				AddValue(config, key, value);
			}

			/// <summary>
			/// Called on unknown value
			/// </summary>
			/// <param name="config">local configuration</param>
			/// <param name="key">key name</param>
			/// <param name="value">unknown value</param>
			public virtual void OnUnknown(LocalConfiguration config, String key, object value)
			{
				// handle NULL value only
				if (value == null)
				{
					// Non-null values of unknown type print nothing at all; only a null value
					// produces a "<null>" entry.
					AppendKey(config, key);
					AppendType(config, "unknown");
					config.Builder.Append("<null>");
				}
			}

			/// <summary>
			/// Gets the string value
			/// </summary>
			/// <param name="value">original string</param>
			/// <returns>final string value</returns>
			protected virtual string GetValue(string value)
			{
				return value;
			}

			/// <summary>
			/// Gets the string value
			/// </summary>
			/// <param name="value">int value</param>
			/// <returns>final string value</returns>
			protected virtual string GetValue(int value)
			{
				// Invariant culture keeps the digits and minus sign the same on every machine
				// locale.
				return value.ToString(CultureInfo.InvariantCulture);
			}

			/// <summary>
			/// Gets the string value
			/// </summary>
			/// <param name="value">utfvalue</param>
			/// <returns>final string value</returns>
			protected virtual string GetValue(UtfValue value)
			{
				return value.Value;
			}

			/// <summary>
			/// Adds the list value to output buffer
			/// </summary>
			/// <param name="config">local configuration</param>
			/// <param name="key">key value</param>
			/// <param name="dictionary">list value</param>
			protected virtual void AddValue(LocalConfiguration config, String key, IDictionary dictionary)
			{
				// The child is disposed when the nested print ends, even if printing throws.
				using (LocalConfiguration child = config.GetChild(key, dictionary))
				{
					child.ToString(dictionary);
				}
			}

			/// <summary>
			/// Appends string value to output buffer
			/// </summary>
			/// <param name="config">local configuration</param>
			/// <param name="value">string value</param>
			protected virtual void AppendValue(LocalConfiguration config, String value)
			{
				config.Builder.Append(value);
			}

			/// <summary>
			/// Adds binary format value to output buffer
			/// </summary>
			/// <param name="config">local configuration</param>
			/// <param name="bytes">bytes array value</param>
			/// <param name="truncate">flag indicates perform truncate operation or not</param>
			/// <param name="truncateThreshold">truncation size</param>
			protected virtual void AddValue(LocalConfiguration config, byte[] bytes, bool truncate, int truncateThreshold)
			{
				// With truncate set, at most truncateThreshold bytes are printed; for example 300
				// bytes and threshold 256 print 256.
				Int32 op_end = truncate
					? Math.Min(bytes.Length, truncateThreshold)
					: bytes.Length;

				StringBuilder builder = config.Builder;
				for (int i = 0; i < op_end; i++)
				{
					// Every 16 bytes start a new row, indented one level deeper than the key.
					if (i % 16 == 0)
					{
						builder.AppendLine();
						config.Identer.IncreaseIndent();
						config.Identer.AppendIndent(builder);
						// The indent is raised only to write this row's prefix and lowered at
						// once, so the shared level is unchanged afterwards.
						config.Identer.DecreaseIndent();
					}
					builder.Append(" 0x").Append(bytes[i].ToString("X2"));
				}

				if (op_end < bytes.Length)
				{
					// Counts bytes beyond the threshold; with 300 bytes and threshold 256 the
					// message reports 44.
					int remainLen = bytes.Length - truncateThreshold;
					builder.Append("\n\t   ... [output truncated, total ").Append(remainLen).Append(" bytes left]");
				}
			}
		}

		/// <summary>
		/// Filter single skip values.
		/// </summary>
		/// <remarks>Implemented directly to completly hide output for all type values.</remarks>
		internal class SkipFilter : IKeyValuePrinterFilter
		{
			/// <summary>
			/// Called on string value
			/// </summary>
			/// <param name="config">local configuration</param>
			/// <param name="key">key name</param>
			/// <param name="value">string value</param>
			public void OnString(LocalConfiguration config, string key, string value)
			{
			}

			/// <summary>
			/// Called on utf value
			/// </summary>
			/// <param name="config">local configuration</param>
			/// <param name="key">key name</param>
			/// <param name="value">utf value</param>
			public void OnUftValue(LocalConfiguration config, string key, UtfValue value)
			{
			}

			/// <summary>
			/// Called on integer value
			/// </summary>
			/// <param name="config">local configuration</param>
			/// <param name="key">key name</param>
			/// <param name="value">integer value</param>
			public void OnInteger(LocalConfiguration config, string key, int value)
			{
			}

			/// <summary>
			/// Called on binary value
			/// </summary>
			/// <param name="config">local configuration</param>
			/// <param name="key">key name</param>
			/// <param name="value">binary value</param>
			public void OnBinary(LocalConfiguration config, string key, byte[] value)
			{
			}

			/// <summary>
			/// Called on list value
			/// </summary>
			/// <param name="config">local configuration</param>
			/// <param name="key">key name</param>
			/// <param name="value">list value</param>
			public void OnDictionary(LocalConfiguration config, String key, IDictionary value)
			{
			}

			/// <summary>
			/// Called on unknown value
			/// </summary>
			/// <param name="config">local configuration</param>
			/// <param name="key">key name</param>
			/// <param name="value">unknown value</param>
			public void OnUnknown(LocalConfiguration config, String key, object value)
			{
			}
		}

		/// <summary>
		/// Filter copied values 
		/// </summary>
		internal class CopyFilter : BaseFilter
		{
		}

		/// <summary>
		/// Filter suppress values
		/// </summary>
		internal class SuppressFilter : BaseFilter
		{
			/// <summary>
			/// Appends type of value to output buffer
			/// </summary>
			/// <param name="config">local configuration</param>
			/// <param name="type">type of value</param>
			protected override void AppendType(LocalConfiguration config, string type)
			{
				// Replaces the " [type] = " part, so the output shows neither the type nor the
				// equals sign.
				config.Builder.Append(" ");
			}

			/// <summary>
			/// Adds binary format valut to output buffer
			/// </summary>
			/// <param name="config">local configuration</param>
			/// <param name="bytes">bytes array value</param>
			/// <param name="truncate">flag indicates perform truncate operation or not</param>
			/// <param name="truncateThreshold">truncation size</param>
			protected override void AddValue(LocalConfiguration config, byte[] bytes, bool truncate, int truncateThreshold)
			{
				config.Builder.Append("[output suppressed]");
			}

			/// <summary>
			/// Adds the list value to output buffer
			/// </summary>
			/// <param name="config">local configuration</param>
			/// <param name="key">key value</param>
			/// <param name="dictionary">list value</param>
			protected override void AddValue(LocalConfiguration config, String key, IDictionary dictionary)
			{
				config.Builder.Append("[output suppressed]");
			}

			/// <summary>
			/// Appends string value to output buffer
			/// </summary>
			/// <param name="config">local configuration</param>
			/// <param name="value">string value</param>
			protected override void AppendValue(LocalConfiguration config, String value)
			{
				config.Builder.Append("[output suppressed]");
			}

			/// <summary>
			/// Appends string value to output buffer
			/// </summary>
			/// <param name="config">local configuration</param>
			/// <param name="value">string value</param>
			protected override void AppendStringValue(LocalConfiguration config, string value)
			{
				config.Builder.Append("[output suppressed]");
			}
		}

		/// <summary>
		/// Filter Hides values
		/// </summary>
		internal class HideFilter : BaseFilter
		{
			/// <summary>
			/// Size of left margin which have to be skipped from hiding
			/// </summary>
			protected readonly int LeftMargin;

			/// <summary>
			/// Size of right margin which have to be skipped from hiding
			/// </summary>
			protected readonly int RightMargin;

			/// <summary>
			/// Symbol used to hide values
			/// </summary>
			protected readonly char HideChar = '*';

			/// <summary>
			/// Creates new instance of the Hide output key values printer filter
			/// </summary>
			/// <param name="parameters">string which contains parameters of filter</param>
			protected HideFilter(string parameters)
			{
				// parse filter parameters
				string[] tokens = parameters.Split(',');

				// parse left margin
				if (!int.TryParse(tokens[0], out LeftMargin))
				{
					// A first token that is not a number gives a left margin of zero.
					LeftMargin = 0;
				}

				// should not be negative
				if (LeftMargin < 0) LeftMargin = 0;

				// parse right margin
				if (tokens.Length > 1 && !int.TryParse(tokens[1], out RightMargin))
				{
					// When only one token is given, RightMargin keeps its default of zero.
					RightMargin = 0;
				}

				// should not be negative
				if (RightMargin < 0) RightMargin = 0;

				// parse hide symbol, could be one single character between quotes or the first character of the token
				if (tokens.Length > 2)
				{
					String token = tokens[2].Trim();
					// A quoted token such as ',' lets a comma or space be the hide symbol even
					// though commas split the parameters.
					if (((token.Length == 3) && (token[0] == '\'')) && (token[2] == '\''))
					{
						HideChar = token[1];
					}
					else
					{
						// An empty third token falls back to '*'.
						HideChar = (token.Length > 0) ? token[0] : '*';
					}
				}
			}

			/// <summary>
			/// Creates new instance of the Hide output key values printer filter
			/// </summary>
			/// <param name="parameters">string which contains parameters of filter</param>
			/// <returns></returns>
			internal static HideFilter Create(string parameters)
			{
				// The parameters must not be null, because the constructor splits them without a
				// check.
				return new HideFilter(parameters);
			}

			/// <summary>
			/// Processes string value.
			/// Replaces part of string value with HideChar
			/// </summary>
			/// <param name="value">String value</param>
			/// <returns>Final string value</returns>
			protected virtual string ProcessStrValue(string value)
			{
				// is NULL value ?
				if (string.IsNullOrEmpty(value))
				{
					return String.Empty;
				}

				// is too short value ?
				if (value.Length <= RightMargin + LeftMargin)
				{
					// A value no longer than both margins together is hidden entirely, so its
					// length is the only thing shown.
					return new string(HideChar, value.Length);
				}

				StringBuilder buf = new StringBuilder();
				if (LeftMargin > 0) buf.Append(new string(HideChar, LeftMargin));
				// Here the margins are hidden and the middle is kept; for example margins 2,2 turn
				// "ABCDEFG" into "**CDE**".
				buf.Append(value.Substring(LeftMargin, value.Length - LeftMargin - RightMargin));
				if (RightMargin > 0) buf.Append(new string(HideChar, RightMargin));

				return buf.ToString();
			}

			/// <summary>
			/// Gets the string value
			/// </summary>
			/// <param name="value">utfvalue</param>
			/// <returns>final string value</returns>
			protected override string GetValue(UtfValue value)
			{
				return ProcessStrValue(base.GetValue(value));
			}

			/// <summary>
			/// Gets the string value
			/// </summary>
			/// <param name="value">int value</param>
			/// <returns>final string value</returns>
			protected override string GetValue(int value)
			{
				// Integers are masked on their invariant text, so the sign counts as one
				// character.
				return ProcessStrValue(base.GetValue(value));
			}

			/// <summary>
			/// Gets the string value
			/// </summary>
			/// <param name="value">original string</param>
			/// <returns>final string value</returns>
			protected override string GetValue(string value)
			{
				return ProcessStrValue(base.GetValue(value));
			}
		}

		/// <summary>
		///  Filter Unhides values
		/// </summary>
		internal class UnhideFilter : HideFilter
		{
			/// <summary>
			/// Creates new UnhideFilter instance
			/// </summary>
			/// <param name="parameters">string which contains parameters of filter</param>
			/// <returns></returns>
			internal static UnhideFilter Create(string parameters)
			{
				return new UnhideFilter(parameters);
			}

			/// <summary>
			/// Initializes a new instance of the UnhideFilter class.
			/// </summary>
			/// <param name="parameters">string which contains parameters of filter</param>
			protected UnhideFilter(string parameters) : base(parameters)
			{
			}

			/// <summary>
			/// Processes string value.
			/// Replaces whole string with HIDE_CHARACTER except leftMargin and rightMargin chars
			/// </summary>
			/// <param name="value">String value</param>
			/// <returns>Final string value</returns>
			protected override string ProcessStrValue(string value)
			{
				// is NULL value ?
				if (string.IsNullOrEmpty(value))
				{
					return String.Empty;
				}

				// is too short value ?
				if (value.Length <= RightMargin + LeftMargin)
				{
					// A value no longer than both margins together is returned unchanged, since
					// every character is inside a margin.
					return value;
				}

				StringBuilder buf = new StringBuilder();
				if (LeftMargin > 0) buf.Append(value.Substring(0, LeftMargin));
				// With margins 2,2 "ABCDEFG" becomes "AB***FG".
				buf.Append(new string(HideChar, value.Length - LeftMargin - RightMargin));
				if (RightMargin > 0) buf.Append(value.Substring(value.Length - RightMargin));

				return buf.ToString();
			}
		}

		/// <summary>
		/// Filter Truncate values
		/// </summary>
		internal class TruncateFilter : HideFilter
		{
			/// <summary>
			/// Creates new instance of the TruncateFilter
			/// </summary>
			/// <param name="parameters">string which contains parameters of filter</param>
			/// <returns></returns>
			internal static TruncateFilter Create(string parameters)
			{
				// Unlike the other Create methods this returns null for null or empty parameters,
				// so callers must check the result.
				return String.IsNullOrEmpty(parameters) ? null : new TruncateFilter(parameters);
			}

			/// <summary>
			/// Initializes a new instance of the TruncateFilter class.
			/// </summary>
			/// <param name="parameters">string which contains parameters of filter</param>
			protected TruncateFilter(string parameters) : base(parameters)
			{
			}

			/// <summary>
			/// Truncates input string starting from position leftMargin afterwards rightMargin characters are stays untouched
			/// </summary>
			/// <param name="value">String value</param>
			/// <returns>Final string value</returns>
			protected override string ProcessStrValue(string value)
			{
				// is NULL value ?
				if (string.IsNullOrEmpty(value)) return String.Empty;

				// Number of characters removed; for example margins 3,2 on a 10-character value
				// give 5.
				int strLen = value.Length - (RightMargin + LeftMargin);
				// is too short value ?
				if (strLen <= 0)
				{
					return value;
				}

				StringBuilder buf = new StringBuilder();
				if (LeftMargin > 0) buf.Append(value.Substring(0, LeftMargin));
				// The message says "bytes" but counts characters of the string.
				buf.Append("...[truncated ").Append(strLen).Append(" of ").Append(value.Length).Append(" bytes]...");
				if (RightMargin > 0) buf.Append(value.Substring(value.Length - RightMargin));

				return buf.ToString();
			}

			/// <summary>
			/// Adds binary format valut to output buffer
			/// </summary>
			/// <param name="config">local configuration</param>
			/// <param name="bytes">bytes array value</param>
			/// <param name="truncate">flag indicates perform truncate operation or not</param>
			/// <param name="truncateThreshold">truncation size</param>
			protected override void AddValue(LocalConfiguration config, byte[] bytes, bool truncate, int truncateThreshold)
			{
				// When both margins together cover the whole array, nothing is left to cut and the
				// full dump is printed.
				int remainBytes = bytes.Length - LeftMargin - RightMargin;
				StringBuilder builder = config.Builder;
				if ((remainBytes <= 0) || (LeftMargin + RightMargin == 0))
				{
					base.AddValue(config, bytes, false, 0);
				}
				else if (RightMargin == 0)
				{
					// With only a left margin the base dump already prints the first LeftMargin
					// bytes and a remaining-bytes note.
					base.AddValue(config, bytes, true, LeftMargin);
				}
				else
				{
					int i;
					for (i = 0; i < LeftMargin; i++)
					{
						if (i % 16 == 0)
						{
							builder.AppendLine();
							config.Identer.IncreaseIndent();
							config.Identer.AppendIndent(builder);
							config.Identer.DecreaseIndent();
						}
						builder.Append(" 0x").Append(bytes[i].ToString("X2"));
					}

					builder.AppendLine();
					config.Identer.IncreaseIndent();
					config.Identer.AppendIndent(builder);
					config.Identer.DecreaseIndent();

					// The width of the truncation note is measured so the tail bytes can stay
					// lined up with their 16-per-row columns.
					int last_needed_col = builder.Length;
					builder.Append(" ...[truncated ").Append(remainBytes).Append(" of ").Append(bytes.Length).Append(" bytes]...");
					last_needed_col = builder.Length - last_needed_col;

					int tailStartIndex = bytes.Length - RightMargin;
					// Each byte takes 5 characters (" 0xNN"), so this is where the first tail byte
					// would sit in its row; for example index 37 gives 5 * 5 = 25.
					int total_needed_cols = 5 * (tailStartIndex % 16);

					if (total_needed_cols >= last_needed_col)
					{
						int missed_cols = total_needed_cols - last_needed_col;
						if (missed_cols > 0)
						{
							// Pads the note line so the first tail byte starts in its normal
							// column.
							builder.Append(new string(' ', missed_cols));
						}
					}
					else if (tailStartIndex % 16 != 0)
					{
						// When the note is wider than the gap, the tail starts on a fresh row
						// padded to the same column.
						builder.AppendLine();
						config.Identer.IncreaseIndent();
						config.Identer.AppendIndent(builder);
						config.Identer.DecreaseIndent();
						builder.Append(new string(' ', total_needed_cols));
					}

					// Rows still break on absolute byte positions, so the tail keeps the same
					// layout as a full dump.
					for (i = tailStartIndex; i < bytes.Length; i++)
					{
						if (i % 16 == 0)
						{
							builder.AppendLine();
							config.Identer.IncreaseIndent();
							config.Identer.AppendIndent(builder);
							config.Identer.DecreaseIndent();
						}
						builder.Append(" 0x").Append(bytes[i].ToString("X2"));
					}
				}
			}
		}

		/// <summary>
		/// Decorator Filter
		/// 
		/// Allows to enclose value space with key and value prefix and postfix strings with optional 
		/// customized prefix ande postfix strings.
		/// </summary>
		internal class PrefixPostfixFilter : BaseFilter
		{
			/// <summary>
			/// Key prefix.
			/// </summary>
			private readonly string _keyPrefix = "<#";
			/// <summary>
			/// Key postfix.
			/// </summary>
			private readonly string _keyPostfix = "";
			/// <summary>
			/// Value prefix.
			/// </summary>
			private readonly string _valuePrefix = "";
			/// <summary>
			/// Value postfix.
			/// </summary>
			private readonly string _valuePostfix = "#>";
			/// <summary>
			/// Constructs new instance of filter.
			/// </summary>
			/// <param name="parameters"></param>
			private PrefixPostfixFilter(string parameters)
			{
				if (String.IsNullOrEmpty(parameters)) return;
				string[] tokens = parameters.Split(',');
				// Split always returns at least one token, so a non-empty parameter always
				// replaces the key prefix; missing tokens keep the defaults.
				if (tokens.Length > 0) _keyPrefix = tokens[0];
				if (tokens.Length > 1) _keyPostfix = tokens[1];
				if (tokens.Length > 2) _valuePrefix = tokens[2];
				if (tokens.Length > 3) _valuePostfix = tokens[3];
			}
			/// <summary>
			/// Creates new instance of filter.
			/// </summary>
			/// <param name="parameters"></param>
			/// <returns></returns>
			internal static PrefixPostfixFilter Create(string parameters)
			{
				return new PrefixPostfixFilter(parameters);
			}
			/// <summary>
			/// Appends key to output buffer.
			/// </summary>
			/// <param name="config"></param>
			/// <param name="key"></param>
			protected override void AppendKeyValue(LocalConfiguration config, String key)
			{
				config.Builder.Append(_keyPrefix);
				base.AppendKeyValue(config, key);
				config.Builder.Append(_keyPostfix);
			}
			/// <summary>
			/// Appends string value to output buffer
			/// </summary>
			/// <param name="config">local configuration</param>
			/// <param name="value">string value</param>
			protected override void AppendStringValue(LocalConfiguration config, string value)
			{
				config.Builder.Append(_valuePrefix);
				base.AppendStringValue(config, value);
				config.Builder.Append(_valuePostfix);
			}
			/// <summary>
			/// Appends string value to output buffer
			/// </summary>
			/// <param name="config"></param>
			/// <param name="value"></param>
			protected override void AppendValue(LocalConfiguration config, String value)
			{
				config.Builder.Append(_valuePrefix);
				base.AppendValue(config, value);
				config.Builder.Append(_valuePostfix);
			}
			/// <summary>
			/// Adds binary value to output buffer.
			/// </summary>
			/// <param name="config"></param>
			/// <param name="bytes"></param>
			/// <param name="truncate"></param>
			/// <param name="truncateThreshold"></param>
			protected override void AddValue(LocalConfiguration config, byte[] bytes, bool truncate, int truncateThreshold)
			{
				config.Builder.Append(_valuePrefix);
				base.AddValue(config, bytes, truncate, truncateThreshold);
				config.Builder.Append(_valuePostfix);
			}
			/// <summary>
			/// Adds dictionary to output buffer.
			/// </summary>
			/// <param name="config"></param>
			/// <param name="key"></param>
			/// <param name="dictionary"></param>
			protected override void AddValue(LocalConfiguration config, String key, IDictionary dictionary)
			{
				config.Builder.Append(_valuePrefix);
				// The prefix and postfix wrap the whole nested list output, including its own new
				// lines.
				base.AddValue(config, key, dictionary);
				config.Builder.Append(_valuePostfix);
			}
		}
	}
}
