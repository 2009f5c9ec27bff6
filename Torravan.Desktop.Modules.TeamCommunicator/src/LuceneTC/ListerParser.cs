using System;
using Lucene.Net.Analysis;
using Lucene.Net.Documents;
using Lucene.Net.QueryParsers;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;


namespace Torravan.Desktop.Modules.TeamCommunicator.LuceneTC
{
    /// <summary>
    /// Turns a phone-directory export, one record per line, into searcher records, using the
    /// captured text between tags in the order of ListerAttributes.
    /// </summary>
    public class ListerParser
    {
        /// <summary>
        /// Captures the text after each '&gt;' up to the next '&lt;', so "&lt;td&gt;Ann&lt;/td&gt;"
        /// yields "Ann".
        /// </summary>
        private string TheRegStr = @"[^>]+>([^<]+)";
        private String[] ListerAttributes = { "N", "Name", "Extension", "Dept", "Comp.code", "Phone", "Cellular Phone", "Pager", "Email", "Location", "Seat", "Favorite" };

        public ListerParser()
        {
        }

        /* parse file to dictionary records */
        private void ReadData(string listerPath, IMySearcher searcher)
        {
            if (File.Exists(listerPath))
            {
                TextReader tr = new StreamReader(listerPath);

                int iParsedEntriesCounter = 0;
                // The loop ends only through an exception. ReadLine returns null at end of file,
                // and Regex.Match then throws, so that is how it stops. An error on a line with
                // more text after it skips that line, without reporting it.
                while (true)
                {
                    try
                    {
                        String thisLine = tr.ReadLine();

                        Dictionary<string, string> dictionary = ParseLine(TheRegStr, thisLine);

                        if (dictionary != null)
                        {
                            searcher.AddRecord(dictionary, "Lister");
                            iParsedEntriesCounter++;
                        }

                    }
                    catch (Exception) when (tr.Peek() >= 0)
                    {
                    }
                    catch (Exception)
                    {
                        break;
                    }
                }

                // The count is of records added, not of lines read.
                System.Console.WriteLine("Parsing done. Number of lines=" + iParsedEntriesCounter);

                tr.Close();
            }
        }

        public void parseToOutput(string listerPath, IMySearcher searcher)
        {
            ReadData(listerPath, searcher);
        }

        /// <summary>
        /// Values are assigned positionally; a line with more than eleven values makes Add fail on
        /// the duplicate "Favorite" key or run out of range. ReadData then skips that line.
        /// </summary>
        public Dictionary<string, string> ParseLine(string regStr, string text)
        {
            Regex r = new Regex(regStr);          
            Dictionary<string, string> record = new Dictionary<string, string>();
            
            Match m = r.Match(text);
            int i = 0;
            
            while (m.Success)
            {
                Group g = m.Groups[1];

                // There's an annoying trailing entry (of a space) that we need to get rid of
                if (!" ".Equals(g.ToString()))
                {
                    record.Add(ListerAttributes[i],g.ToString());
                    i++;
                }
 
                m = m.NextMatch();
            }

            // Every record is marked as not a favourite, so the entry is added last and overrides
            // nothing; a line that already filled the twelfth slot throws here.
            record.Add(@ListerAttributes[11], "false");

            return record;
        }
    }
}
