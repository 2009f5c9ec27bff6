/*
 * Holds fixed choice tables and a random generator, plus two helpers: one turns a blank field
 * value into a default, and one reads a text file line by line into a list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Torravan.Enterprise.Services.Model;

namespace Torravan.Desktop.Modules.TeamCommunicator
{
    public class GenerateCompleteContact
    {
        private bool[] tabBool;
        private string[] team;
        private AgentStatus[] statePerson;
        private Random rnd;


        public GenerateCompleteContact()
        {
            tabBool = new bool[] { true, false };
            team = new string[] { "Personal", "Corporate", "Client" };
            statePerson = new AgentStatus[] { AgentStatus.Offline, AgentStatus.Online, AgentStatus.Away };
            rnd = new Random();
            Directory.GetCurrentDirectory();
        }


        /// <summary>
        /// Treats "&amp;nbsp;", null and empty as blank. Blank input gives defaultValue when that
        /// is non-empty, otherwise null. Example: ("&amp;nbsp;", "N/A") gives "N/A", ("", "") gives
        /// null, and any other string is returned unchanged.
        /// </summary>
        private string TestIfEmpltyThenClear(string str, string defaultValue)
        {
            if (str == "&nbsp;" || string.IsNullOrEmpty(str)) // quit ces deux cas
            {
                if (!string.IsNullOrEmpty(defaultValue))
                    return defaultValue;

                return null;
            }
            return str;
        }



        /// <summary>
        /// Appends each non-empty line to listNom in file order, without clearing the list first.
        /// Returns false when the file does not exist or reading throws, and lines added before the
        /// exception remain in the list. A null or empty path does nothing and returns true.
        /// </summary>
        public bool ReadLanguageMessage(string fullFileName, List<string> listNom)
        {
            if (!string.IsNullOrEmpty(fullFileName))
            {
                // ligne pour verifier l'existence d'un fichier
                FileInfo disfile = new FileInfo(fullFileName);
                if (disfile.Exists == false)
                    return false;

                StreamReader streamReader = null;
                FileStream fileStream = null;
                try
                {
                    // The existence check above runs first, so a missing file returns false before
                    // this open is reached.
                    fileStream = new FileStream(fullFileName, FileMode.OpenOrCreate, FileAccess.Read);
                    if (fileStream != null)
                    {
                        streamReader = new StreamReader(fileStream);
                        if (streamReader != null)
                        {
                            while (streamReader.Peek() >= 0)
                            {
                                string reader = streamReader.ReadLine();
                                if (!string.IsNullOrEmpty(reader))
                                    listNom.Add(reader);
                            }

                            streamReader.Close();
                            streamReader = null;
                        }
                        fileStream.Close();
                        fileStream = null;
                    }
                }
                catch (Exception)
                {
                    // Disposes the reader and the stream here, because the Close calls in the
                    // normal path were skipped.
                    if (streamReader != null)
                    {
                        streamReader.Dispose();
                        streamReader = null;
                    }
                    if (fileStream != null)
                    {
                        fileStream.Dispose(); ;
                        fileStream = null;
                    }
                    return false;
                }
            }
            return true;
        }
    }
}
