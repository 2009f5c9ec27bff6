/*
 * Pulls images and plain text out of a raw MIME multipart message held as bytes, and offers WPF
 * and file helpers to show, open or save what was pulled out. GetMmsImages and GetMmsText decode
 * the bytes as ASCII and split them into parts with GetMmsParts. They choose parts by their
 * Content-Type header and decode each body by its Content-Transfer-Encoding. MmsPart carries each
 * part's text and its offset, so raw bodies can be copied from the original bytes. GetImageSource,
 * OpenImage, SaveImage and SaveFile take the resulting bytes; the last three clean the file name
 * with RemoveInvalidFileNameChars first.
 */
using System.Collections.Generic;
using System.Windows.Media.Imaging;
using System.Text.RegularExpressions;
using System.Text;
using System.Globalization;
using Microsoft.Practices.Unity;
using Torravan.Platform.Commons.Logging;
using System.IO;
using Microsoft.Win32;
using System.Windows.Forms;
using System;
using System.Diagnostics;
using System.Linq;
using SaveFileDialog = System.Windows.Forms.SaveFileDialog;

namespace Torravan.Desktop.Modules.Contacts.Decoder.Sms
{
    public class MmsHelper : IMmsHelper
    {
        private ILogger log;
        private IUnityContainer container;

        public MmsHelper(IUnityContainer container, ILogger log)
        {
            this.container = container;
            this.log = log.CreateChildLogger("MmsHelper");
        }

        public IDictionary<string, byte[]> GetMmsImages(byte[] mimeContent)
        {
            Dictionary<string, byte[]> images = new Dictionary<string, byte[]>();

            if (mimeContent == null || mimeContent.Length == 0)
            {
                return images;
            }

            try
            {
                // ASCII decoding maps each byte to exactly one char, so char offsets in mimeStr
                // equal byte offsets in mimeContent, which the raw-copy branch below relies on.
                // Bytes above 0x7F become '?' in the string, which is why raw bodies are copied
                // from mimeContent instead.
                string mimeStr = ASCIIEncoding.ASCII.GetString(mimeContent);
                if (log.IsDebugEnabled)
                {
                    log.DebugFormat("GetMmsImages MMS Content: {0}", mimeStr);
                }

                IList<MmsPart> mmsParts = GetMmsParts(mimeStr);

                foreach (var mmsPart in mmsParts)
                {
                    // Content-Type
                    Match match = Regex.Match(mmsPart.Part, @"Content-Type:\s*image/([^;\s]+).*?\r?\n\r?\n",
                        RegexOptions.IgnoreCase | RegexOptions.Singleline | RegexOptions.CultureInvariant);

                    // The pattern matches only when the image header is followed somewhere later
                    // in the part by a blank line; group 1 holds the subtype, e.g. 'jpeg' for
                    // 'image/jpeg'.
                    if (match.Success)
                    {
                        string imageName = null;

                        // content-location
                        Match locationMatch = Regex.Match(mmsPart.Part, @"Content-location:\s*([^;\s]{1,255}).*?\r?\n\r?\n",
                            RegexOptions.IgnoreCase | RegexOptions.Singleline | RegexOptions.CultureInvariant);

                        // The Content-location value, up to 255 chars and stopping at ';' or
                        // whitespace, becomes the image name.
                        if (locationMatch.Success)
                        {
                            imageName = locationMatch.Groups[1].Value;
                        }

                        if (string.IsNullOrEmpty(imageName))
                        {
                            // With no location the subtype picks the extension: 'image/jpeg' gives
                            // 'mms_image.jpg', while a subtype GetImageExt does not list gives
                            // plain 'mms_image'.
                            string imageType = match.Groups[1].Value.ToLowerInvariant();
                            imageName = "mms_image" + GetImageExt(imageType);
                        }

                        // body
                        match = Regex.Match(mmsPart.Part, @"\r?\n\r?\n(.*)", RegexOptions.Singleline);

                        // The body is everything after the first blank line in the part, up to
                        // where GetMmsParts cut the part off.
                        if (match.Success)
                        {
                            string body = match.Groups[1].Value;
                            if (body != string.Empty)
                            {
                                // avoid same file name
                                while (images.ContainsKey(imageName))
                                {
                                    // Each pass adds or raises a copy number: a second
                                    // 'mms_image.jpg' becomes 'mms_image(1).jpg', a third
                                    // 'mms_image(2).jpg'.
                                    imageName = GetNextFileName(imageName);
                                }

                                // Content-Transfer-Encoding base64
                                if (Regex.IsMatch(mmsPart.Part, @"Content-Transfer-Encoding:\s*base64.*?\r?\n\r?\n",
                                    RegexOptions.IgnoreCase | RegexOptions.Singleline | RegexOptions.CultureInvariant))
                                {
                                    // Convert.FromBase64String skips the whitespace in wrapped
                                    // base64 but throws on other bad input; the outer catch then
                                    // logs it and no later parts are read.
                                    images[imageName] = Convert.FromBase64String(body);
                                }
                                // Content-Transfer-Encoding quoted-printable
                                else if (Regex.IsMatch(mmsPart.Part, @"Content-Transfer-Encoding:\s*quoted-printable.*?\r?\n\r?\n",
                                    RegexOptions.IgnoreCase | RegexOptions.Singleline | RegexOptions.CultureInvariant))
                                {
                                    images[imageName] = ParseQuotedPrintable(body);
                                }
                                else if (match.Groups[1].Value.Length > 0)
                                {
                                    // With no recognised encoding the body is copied byte for byte
                                    // from mimeContent. mmsPart.Index is the part's offset in the
                                    // whole message and Groups[1].Index the body's offset within
                                    // the part, so their sum is the body's first byte: a part at
                                    // 200 whose body starts 90 chars in is copied from byte 290
                                    // for the body's length.
                                    byte[] imageContent = new byte[match.Groups[1].Value.Length];
                                    int j = 0;
                                    for (int i = mmsPart.Index + match.Groups[1].Index; i < mmsPart.Index + match.Groups[1].Index + imageContent.Length; i++)
                                    {
                                        imageContent[j] = mimeContent[i];
                                        j++;
                                    }

                                    images[imageName] = imageContent;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure ends extraction, but images already added stay in the returned map.
                log.Error("GetMmsImages Exception", ex);
            }

            return images;
        }

        /// <summary>
        /// Joins the bodies of text parts into one line separated by single spaces; a part counts
        /// as text when its Content-Type is text/plain or when it has no Content-Type header at
        /// all. Null or empty input, or any failure before the first text, gives an empty string.
        /// </summary>
        public string GetMmsText(byte[] mimeContent)
        {
            string msgText = string.Empty;

            if (mimeContent == null || mimeContent.Length == 0)
            {
                return msgText;
            }

            try
            {
                string mimeStr = ASCIIEncoding.ASCII.GetString(mimeContent);
                if (log.IsDebugEnabled)
                {
                    log.DebugFormat("GetMmsText MMS Content: {0}", mimeStr);
                }

                IList<MmsPart> mmsParts = GetMmsParts(mimeStr);

                foreach (var mmsPart in mmsParts)
                {
                    if (Regex.IsMatch(mmsPart.Part, @"Content-Type:\s*text/plain.*?\r?\n\r?\n",
                                RegexOptions.IgnoreCase | RegexOptions.Singleline | RegexOptions.CultureInvariant) || 
                        !Regex.IsMatch(mmsPart.Part, @"Content-Type:\s*(\S+)/(\S+).*?\r?\n\r?\n",
                        RegexOptions.IgnoreCase | RegexOptions.Singleline | RegexOptions.CultureInvariant))
                    {
                        Match match = Regex.Match(mmsPart.Part, @"\r?\n\r?\n(.*)", RegexOptions.Singleline);

                        if (match.Success)
                        {
                            // Bodies marked 7bit, or with no Content-Transfer-Encoding, are used
                            // as they stand in the ASCII string, with no byte decoding or charset
                            // handling.
                            if (Regex.IsMatch(mmsPart.Part, @"Content-Transfer-Encoding:\s*7bit.*?\r?\n\r?\n",
                                RegexOptions.IgnoreCase | RegexOptions.Singleline | RegexOptions.CultureInvariant) || 
                                !Regex.IsMatch(mmsPart.Part, @"Content-Transfer-Encoding:\s*(\S+).*?\r?\n\r?\n",
                                RegexOptions.IgnoreCase | RegexOptions.Singleline | RegexOptions.CultureInvariant))
                            {
                                string text = match.Groups[1].Value.Trim();
                                // CRs are dropped and LFs become spaces, so 'Hi\r\nthere' yields
                                // 'Hi there'.
                                text = text.Replace("\r", "").Replace("\n", " ");

                                // Empty texts never add a separator: parts 'Hello', '' and 'world'
                                // give 'Hello world', and an empty first part is simply replaced
                                // by the next non-empty one.
                                if (msgText == string.Empty)
                                {
                                    msgText = text;
                                }
                                else
                                {
                                    if (text != string.Empty)
                                    {
                                        msgText = string.Format("{0} {1}", msgText, text);
                                    }
                                }
                            }
                            else
                            {
                                byte[] content = null;
                                if (Regex.IsMatch(mmsPart.Part, @"Content-Transfer-Encoding:\s*base64.*?\r?\n\r?\n",
                                    RegexOptions.IgnoreCase | RegexOptions.Singleline | RegexOptions.CultureInvariant))
                                {
                                    string body = match.Groups[1].Value;
                                    if (body != string.Empty)
                                    {
                                        content = Convert.FromBase64String(body);
                                    }
                                }
                                // Content-Transfer-Encoding quoted-printable
                                else if (Regex.IsMatch(mmsPart.Part, @"Content-Transfer-Encoding:\s*quoted-printable.*?\r?\n\r?\n",
                                    RegexOptions.IgnoreCase | RegexOptions.Singleline | RegexOptions.CultureInvariant))
                                {
                                    string body = match.Groups[1].Value;
                                    if (body != string.Empty)
                                    {
                                        content = ParseQuotedPrintable(body);
                                    }
                                }
                                else if (match.Groups[1].Value.Length > 0)
                                {
                                    // The raw copy keeps the original bytes above 0x7F, which the
                                    // ASCII string had turned into '?', so the charset below can
                                    // decode them.
                                    content = new byte[match.Groups[1].Value.Length];
                                    int j = 0;
                                    for (int i = mmsPart.Index + match.Groups[1].Index; i < mmsPart.Index + match.Groups[1].Index + content.Length; i++)
                                    {
                                        content[j] = mimeContent[i];
                                        j++;
                                    }
                                }

                                if (content != null)
                                {
                                    // Content-Type
                                    string charset = null;
                                    // The charset may be quoted or bare, and both forms are
                                    // captured as 'val'. Only a text/plain header is searched, so
                                    // parts with no Content-Type fall back to ASCII.
                                    Match charsetMatch = Regex.Match(mmsPart.Part, @"Content-Type:\s*text/plain.*?charset\s*=\s*((""(?'val'.+?)"")|((?'val'[^;\s]+))).*?\r?\n\r?\n",
                                        RegexOptions.IgnoreCase | RegexOptions.Singleline | RegexOptions.CultureInvariant);

                                    if (charsetMatch.Success)
                                    {
                                        charset = charsetMatch.Groups["val"].Value;
                                    }

                                    string text = string.Empty;

                                    if (!string.IsNullOrEmpty(charset))
                                    {
                                        Encoding encoding = null;
                                        // An unknown charset name makes GetEncoding throw; the
                                        // part is then read as ASCII instead of failing the whole
                                        // message.
                                        try
                                        {
                                            encoding = Encoding.GetEncoding(charset);
                                        }
                                        catch (Exception)
                                        {
                                            encoding = ASCIIEncoding.ASCII;
                                        }

                                        text = encoding.GetString(content);
                                    }
                                    else
                                    {
                                        text = ASCIIEncoding.ASCII.GetString(content);
                                    }

                                    text = text.Trim();
                                    text = text.Replace("\r", "").Replace("\n", " ");

                                    if (msgText == string.Empty)
                                    {
                                        msgText = text;
                                    }
                                    else
                                    {
                                        if (text != string.Empty)
                                        {
                                            msgText = string.Format("{0} {1}", msgText, text);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                log.Error("GetMmsText Exception", ex);
            }

            return msgText;
        }

        /// <summary>
        /// Finds the boundary in the first multipart Content-Type header and returns each part
        /// between delimiters in message order. Input without such a header, or with an empty
        /// boundary, gives an empty list, and both extraction methods then return nothing.
        /// </summary>
        private IList<MmsPart> GetMmsParts(string mime)
        {
            List<MmsPart> mmsParts = new List<MmsPart>();

            // Content-Type
            Match match = Regex.Match(mime, @"Content-Type:\s*multipart/.*?boundary\s*=\s*((""(?'val'.+?)"")|((?'val'[^;\s]+))).*?\r?\n\r?\n",
                RegexOptions.IgnoreCase | RegexOptions.Singleline | RegexOptions.CultureInvariant);

            if (match.Success)
            {
                string boundary = match.Groups["val"].Value;
                if (boundary != string.Empty)
                {
                    // The listed regex metacharacters are backslash-escaped so the boundary can be
                    // spliced into the pattern below. The backslash itself is escaped first;
                    // otherwise the backslashes added by the later steps would be doubled.
                    boundary = boundary.Replace(@"\", @"\\");
                    boundary = boundary.Replace("^", @"\^");
                    boundary = boundary.Replace("$", @"\$");
                    boundary = boundary.Replace(".", @"\.");
                    boundary = boundary.Replace("*", @"\*");
                    boundary = boundary.Replace("+", @"\+");
                    boundary = boundary.Replace("?", @"\?");
                    boundary = boundary.Replace("=", @"\=");
                    boundary = boundary.Replace("!", @"\!");
                    boundary = boundary.Replace(":", @"\:");
                    boundary = boundary.Replace("|", @"\|");
                    boundary = boundary.Replace("(", @"\(");
                    boundary = boundary.Replace(")", @"\)");
                    boundary = boundary.Replace("[", @"\[");
                    boundary = boundary.Replace("]", @"\]");
                    boundary = boundary.Replace("{", @"\{");
                    boundary = boundary.Replace("}", @"\}");

                    // Each match starts at a '--boundary' delimiter and stops, by the lookahead,
                    // just before the line break that precedes the next delimiter, so the closing
                    // '--boundary--' ends the last part without being part of it. The capture
                    // begins right after the boundary string, so it starts with the delimiter
                    // line's line break and then the part headers.
                    foreach (Match m in Regex.Matches(mime, "--" + boundary + @"(.*?)(?=\r?\n--" + boundary + ")", RegexOptions.Singleline))
                    {
                        string body = m.Groups[1].Value;
                        if (body != string.Empty)
                        {
                            // Index is the capture's position in the whole message string, not
                            // within the match.
                            mmsParts.Add(new MmsPart
                            {
                                Part = body,
                                Index = m.Groups[1].Index
                            });
                        }
                    }
                }
            }

            return mmsParts;
        }

        /// <summary>
        /// Decodes quoted-printable text into bytes: plain chars are cast to bytes, '=' plus two
        /// hex digits becomes one byte, e.g. '=3D' gives 0x3D, and '=' right before a line feed is
        /// a soft break that produces nothing.
        /// </summary>
        private byte[] ParseQuotedPrintable(string source)
        {
            List<byte> data = new List<byte>();

            int i = 0;
            while (i < source.Length)
            {
                if (source[i] != '=')
                {
                    data.Add((byte)source[i]);
                    i++;
                }
                else if (i + 1 < source.Length && source[i + 1] == '\n')
                {
                    // The '=\n' soft break: both chars are skipped.
                    i += 2;
                }
                else
                {
                    // A '=\r\n' soft break lands here: '\r\n' is not valid hex, so nothing is
                    // added and all three chars are skipped. Invalid hex after '=' is dropped the
                    // same way, and a '=' near the end reads only the chars that exist.
                    string hex = string.Empty;
                    if (i + 1 < source.Length)
                    {
                        hex = hex + source[i + 1];
                    }
                    if (i + 2 < source.Length)
                    {
                        hex = hex + source[i + 2];
                    }

                    byte byteValue;

                    if (byte.TryParse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out byteValue))
                    {
                        data.Add(byteValue);
                    }
                    i += 3;
                }
            }

            return data.ToArray();
        }

        /// <summary>
        /// Returns the extension with its dot, or an empty string for a subtype not listed here.
        /// </summary>
        private string GetImageExt(string imageType)
        {
            string ext = string.Empty;
            switch (imageType)
            {
                case "bmp":
                    ext = ".bmp";
                    break;
                case "gif":
                    ext = ".gif";
                    break;
                case "jpeg":
                    ext = ".jpg";
                    break;
                case "png":
                    ext = ".png";
                    break;
                case "tiff":
                    ext = ".tif";
                    break;
                case "vnd.microsoft.icon":
                    ext = ".ico";
                    break;
            }

            return ext;
        }

        /// <summary>
        /// Adds or raises a copy number in parentheses before the extension, so each call gives a
        /// new name to test against the names already used.
        /// </summary>
        private string GetNextFileName(string fileName)
        {
            // Only the text after the last dot counts as the extension; a name without a dot gets
            // the number at its end, e.g. 'img' becomes 'img(1)'.
            int extIndex = fileName.LastIndexOf('.');
            string ext = string.Empty;
            if (extIndex >= 0)
            {
                ext = fileName.Substring(extIndex, fileName.Length - extIndex);
                fileName = fileName.Substring(0, extIndex);
            }

            // 'a(3).jpg' becomes 'a(4).jpg'. Whitespace inside the parentheses is allowed, so 'a(
            // 3 ).jpg' also becomes 'a(4).jpg'. A non-number such as 'a(x).jpg' gets '(1)' added,
            // giving 'a(x)(1).jpg'.
            if (fileName.EndsWith(")"))
            {
                int packetIndex = fileName.LastIndexOf('(');
                if (packetIndex >= 0)
                {
                    string packetValue = fileName.Substring(packetIndex + 1, fileName.Length - packetIndex - 2);

                    int copyNumber;
                    if (int.TryParse(packetValue, NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite, CultureInfo.InvariantCulture, out copyNumber))
                    {
                        ++copyNumber;

                        fileName = fileName.Substring(0, packetIndex);

                        fileName = string.Format("{0}({1})", fileName, copyNumber.ToString(CultureInfo.InvariantCulture));
                    }
                    else
                    {
                        fileName = fileName + "(1)";
                    }
                }
                else
                {
                    fileName = fileName + "(1)";
                }
            }
            else
            {
                fileName = fileName + "(1)";
            }

            return fileName + ext;
        }

        /// <summary>
        /// Decodes the first frame into a frozen WriteableBitmap. Returns null for empty input, for
        /// an image with no frames, or on any decode failure, which is only logged.
        /// </summary>
        public BitmapSource GetImageSource(byte[] imageContent)
        {
            BitmapSource bitmapSource = null;

            if (imageContent == null || imageContent.Length == 0)
            {
                return bitmapSource;
            }

            try
            {
                using (System.IO.MemoryStream stream = new System.IO.MemoryStream(imageContent))
                {
                    // OnLoad reads all pixel data now, so the frame stays usable after the using
                    // block disposes the stream.
                    var decoder = BitmapDecoder.Create(stream, BitmapCreateOptions.None, BitmapCacheOption.OnLoad);
                    if (decoder.Frames.Count > 0)
                    {
                        var source = decoder.Frames[0];
                        var wb = new WriteableBitmap(
                            source.PixelWidth, source.PixelHeight,
                            source.DpiX, source.DpiY,
                            source.Format, source.Palette);

                        // Bytes per pixel round up to whole bytes, so a 100-pixel-wide 32 bpp
                        // image gives 100 * 4 = 400 bytes per row, and the buffer holds that times
                        // the height.
                        int linestep = source.PixelWidth * ((source.Format.BitsPerPixel + 7) / 8);
                        byte[] pixels = new byte[linestep * source.PixelHeight];

                        source.CopyPixels(pixels, linestep, 0);
                        wb.WritePixels(
                            new System.Windows.Int32Rect(0, 0, source.PixelWidth, source.PixelHeight),
                            pixels, linestep, 0);
                        // Freezing makes the bitmap read-only, which lets WPF use it on threads
                        // other than the one that created it.
                        wb.Freeze();

                        bitmapSource = wb;
                    }
                }
            }
            catch (Exception ex)
            {
                log.ErrorFormat("Exception in GetImageSource. {0}", ex.ToString());
            }

            return bitmapSource;
        }

        /// <summary>
        /// Writes the image to a folder named after interactionId under the temp path and opens it
        /// with the program the shell has for its type. If a file with that name already exists it
        /// is opened as is, not overwritten.
        /// </summary>
        public void OpenImage(string interactionId, string imageName, byte[] imageContent)
        {
            if (string.IsNullOrEmpty(interactionId) || string.IsNullOrEmpty(imageName) || imageContent == null || imageContent.Length == 0)
            {
                return;
            }

            try
            {
                string dir = string.Format(@"{0}\{1}", Path.GetTempPath(), interactionId);
                // GetImageFileName decodes the bytes; if they are not a readable image it throws,
                // the catch below logs it, and nothing is written or opened.
                string filePath = Path.Combine(dir, GetImageFileName(imageName, imageContent));

                if (!File.Exists(filePath))
                {
                    if (!Directory.Exists(dir))
                    {
                        Directory.CreateDirectory(dir);
                    }

                    File.WriteAllBytes(filePath, imageContent);
                }

                if (File.Exists(filePath))
                {
                    Process.Start(filePath);
                }
            }
            catch (Exception ex)
            {
                log.ErrorFormat("Exception in OpenImage. {0}", ex.ToString());
            }
        }

        /// <summary>
        /// Makes a bare file name whose extension matches the codec that decodes the bytes. Any
        /// folder part is dropped and invalid chars are removed. If the name's extension is not
        /// among the codec's comma-separated FileExtensions, it is replaced by the first of them,
        /// so 'pic.dat' holding PNG bytes gets the PNG codec's first listed extension.
        /// </summary>
        private string GetImageFileName(string imageName, byte[] imageContent)
        {
            string fileName = RemoveInvalidFileNameChars(Path.GetFileName(imageName));

            using (MemoryStream stream = new MemoryStream(imageContent))
            {
                var decoder = BitmapDecoder.Create(stream, BitmapCreateOptions.None, BitmapCacheOption.None);
                string[] exts = decoder.CodecInfo.FileExtensions.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                string ext = Path.GetExtension(fileName);

                if (exts.Length > 0 && !exts.Any(e => string.Equals(e.Trim(), ext, StringComparison.OrdinalIgnoreCase)))
                {
                    fileName = Path.ChangeExtension(fileName, exts[0].Trim());
                }
            }

            return fileName;
        }

        /// <summary>
        /// Shows a save dialog preset to the cleaned name, offering the name's own extension first
        /// and all files second, and writes the bytes only when the user confirms.
        /// </summary>
        public void SaveImage(string imageName, byte[] imageContent)
        {
            if (string.IsNullOrEmpty(imageName) || imageContent == null || imageContent.Length == 0)
            {
                return;
            }

            SaveFileDialog sfd = null;
            string ext = string.Empty;
            string filter = string.Empty;

            try
            {
                imageName = RemoveInvalidFileNameChars(imageName);

                int extIndex = imageName.LastIndexOf('.');

                if (extIndex >= 0)
                {
                    ext = imageName.Substring(extIndex, imageName.Length - extIndex);
                    // The filter is made of description|pattern pairs: 'photo.PNG' gives
                    // '*.png|*.png|*.*|*.*'.
                    filter = string.Format("*{0}|*{0}|*.*|*.*", ext.ToLowerInvariant());
                }
                else
                {
                    filter = "*.*|*.*";
                }

                sfd = new SaveFileDialog();
                sfd.Filter = filter;
                sfd.FileName = imageName;

                if (sfd.ShowDialog() == DialogResult.OK)
                {
                    File.WriteAllBytes(sfd.FileName, imageContent);
                }
            }
            catch (Exception ex)
            {
                log.ErrorFormat("Exception in SaveImage. {0}", ex.ToString());
            }

            // The dialog is disposed outside the try, so it is released even when showing it or
            // writing the file failed.
            if (sfd != null)
            {
                sfd.Dispose();
                sfd = null;
            }
        }

        /// <summary>
        /// Looks up the extension's key under HKEY_CLASSES_ROOT and, only when it has a 'Content
        /// Type' value, follows its default value to another key whose default value is the
        /// description. Returns an empty string when the lookup throws, and null when that value is
        /// not a string.
        /// </summary>
        private static string GetFileTypeDescription(string extension)
        {
            object ret = "";
            try
            {
                RegistryKey rk = Registry.ClassesRoot.OpenSubKey(extension);
                if (rk != null && rk.GetValue("Content Type") != null)
                {
                    object value = rk.GetValue("");
                    // get file description
                    RegistryKey key = Registry.ClassesRoot.OpenSubKey((string)value);
                    ret = key.GetValue("");
                }
            }
            catch
            {
                return "";
            }
            return ret as string;
        }

        /// <summary>
        /// Works like SaveImage, but the first filter entry shows the registry's description for
        /// the extension when one exists.
        /// </summary>
        public void SaveFile(string fileName, byte[] fileContent)
        {
            if (string.IsNullOrEmpty(fileName) || fileContent == null || fileContent.Length == 0)
            {
                return;
            }

            SaveFileDialog sfd = null;
            string ext = string.Empty;
            string filter = string.Empty;

            try
            {
                fileName = RemoveInvalidFileNameChars(fileName);

                int extIndex = fileName.LastIndexOf('.');

                if (extIndex >= 0)
                {
                    ext = Path.GetExtension(fileName);
                    var typeDesc = GetFileTypeDescription(ext);
                    if (string.IsNullOrEmpty(typeDesc))
                    {
                        typeDesc = "All Files";
                    }
                    RegistryKey rk = Registry.ClassesRoot.OpenSubKey(ext);
                    if (rk != null && rk.GetValue("Content Type") != null)
                    {
                        if (!string.IsNullOrEmpty(typeDesc))
                        {
                            // E.g. an extension with a registry description gives
                            // '<description>|*.ext|*.*|*.*'; when no description is found, 'All
                            // Files' is shown for it instead.
                            filter = string.Format("{1}|*{0}|*.*|*.*", ext.ToLowerInvariant(), typeDesc);
                        }
                        else
                        {
                            filter = string.Format("*{0}|*{0}|*.*|*.*", ext.ToLowerInvariant());
                        }
                    }
                    else
                    {
                        filter = string.Format("*{0}|*{0}|*.*|*.*", ext.ToLowerInvariant());
                    }
                }
                else
                {
                    // A name with no dot offers only all files.
                    filter = "*.*|*.*";
                }

                sfd = new SaveFileDialog();
                sfd.Filter = filter;
                sfd.FileName = fileName;

                if (sfd.ShowDialog() == DialogResult.OK)
                {
                    File.WriteAllBytes(sfd.FileName, fileContent);
                }
            }
            catch (Exception ex)
            {
                log.ErrorFormat("Exception in SaveImage. {0}", ex.ToString());
            }

            if (sfd != null)
            {
                sfd.Dispose();
                sfd = null;
            }
        }

        /// <summary>
        /// Removes every char that Path.GetInvalidFileNameChars lists, e.g. 'a:b?.png' becomes
        /// 'ab.png'; null or empty input is returned unchanged.
        /// </summary>
        private string RemoveInvalidFileNameChars(string fileName)
        {
            char[] invalidChars = Path.GetInvalidFileNameChars();

            if (!string.IsNullOrEmpty(fileName) && fileName.IndexOfAny(invalidChars) >= 0)
            {
                foreach (char ch in invalidChars)
                {
                    if (fileName.Contains(ch))
                    {
                        fileName = fileName.Replace(ch.ToString(), "");
                    }
                }
            }

            return fileName;
        }
    }
}
