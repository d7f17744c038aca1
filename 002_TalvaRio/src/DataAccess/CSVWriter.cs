/*
 * Wraps a CSVDatabase to write measurement CSV files or a text log. InitWriter prepares a CSV file
 * and sets the shared IS_INITIALIZED flag, which WriteHeader and WriteRow require.
 * InitWriterForLog prepares log.txt, and the log methods only need FileToWrite to exist.
 */
using System;
using Android.Widget;

using TalvaRio.Data;
using Java.Lang;

namespace TalvaRio.DataAccess
{
    public class CSVWriter
    {
        private CSVDatabase FileToWrite;
        /// <summary>
        /// Semicolon-separated column names; WriteHeader appends one more column holding the
        /// caller's id.
        /// </summary>
        private static Java.Lang.String HEADER_STRING = new Java.Lang.String("Time;Marker;Video;Notes;Heart rate;Latitude;Longitude;Altitude;Speed");
        /// <summary>
        /// Static, so every CSVWriter shares it; this class only ever sets it to true.
        /// </summary>
        public static bool IS_INITIALIZED = false;

        public string InitWriter(string fileName)
        {
            FileToWrite = new CSVDatabase();
            FileToWrite.SetCommonPath();
            //Write into directory
            string path = InitFile(fileName);
            // Only a non-empty path marks success, since CSVDatabase returns the empty string when
            // the file could not be set up.
            if ((path != null) && (path != "") && (FileToWrite != null))
                IS_INITIALIZED = true;

            return path;
        }

        public void InitWriterForLog()
        {
            FileToWrite = new CSVDatabase();
            FileToWrite.SetCommonPath();

            InitLog("log.txt");
        }

        private string InitFile(string fileName)
        {
            if (FileToWrite != null)
            {
                return FileToWrite.InitFile(fileName);
            }
            else
                return "";
        }

        /// <summary>
        /// Reports true whenever a CSVDatabase exists, regardless of what its InitLog produced.
        /// </summary>
        private bool InitLog(string fileName)
        {
            if (FileToWrite != null)
            {
               FileToWrite.InitLog(fileName);
               return true;
            }
            return false;
        }



        public bool WriteHeader(string id)
        {
            if (IS_INITIALIZED == true)
            {
                // For id 42, the first line becomes the nine headers, then ;42 and a newline.
                Java.Lang.String str = new Java.Lang.String(HEADER_STRING + ";" + id+ "\n");
                FileToWrite.WriteToFile(str, false);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Writes s exactly as given with no newline added, so each row must carry its own line
        /// ending.
        /// </summary>
        public bool WriteRow(string s)
        {
            if (IS_INITIALIZED == true)
            {
                Java.Lang.String str = new Java.Lang.String(s);
                FileToWrite.WriteToFile(str, false);
                return true;
            }
            return false;
        }

        public bool WriteLog(string s, bool appendLine)
        {
            if (FileToWrite != null)
            {
                Java.Lang.String str = new Java.Lang.String(s);
                FileToWrite.WriteToFile(str, appendLine);
                return true;
            }
            return false;
        }


        public string ReadLog()
        {
            if (FileToWrite != null)
            {
                return FileToWrite.ReadLogFile();
            }
            else
                return null;
        }

        /// <summary>
        /// Returns the empty string after clearing, and null when no writer was prepared.
        /// </summary>
        public string ClearLog()
        {
            if (FileToWrite != null)
            {
                FileToWrite.ClearLog();
                return "";
            }
            else
                return null;
        }

         
    }
}
