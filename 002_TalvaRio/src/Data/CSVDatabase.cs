/*
 * Manages one text file under a fixed folder in the device's public Documents directory, used for
 * per-measurement CSV files and for a plain log file. The constructor fixes the base folder in
 * CommonPath. InitFile or InitLog then points _measurementFile at a file beneath it. WriteToFile,
 * ReadLogFile and ClearLog act on that file and do nothing while it is unset. Errors are caught
 * inside each method rather than thrown.
 */
using System;
using System.IO;
using Android.Util;
using Java.IO;
using Java.Lang;

using TalvaRio.Debug;
using TalvaRio.Framework;
using Environment = Android.OS.Environment;
using File = Java.IO.File;

namespace TalvaRio.Data
{
    class CSVDatabase
    {
        /// <summary>
        /// Absolute path of the base folder; it is assigned even when creating the folder then
        /// fails.
        /// </summary>
        string CommonPath;
        string FileName;
        File _measurementFile;

        public CSVDatabase()
        {
            SetCommonPath();
        }

        /// <summary>
        /// Returns false when the folder is missing and cannot be created, or when the setup
        /// throws; returns true when the folder exists afterwards.
        /// </summary>
        public bool SetCommonPath()
        {
            try
            {
                var manager = new SettingsItemManager();
                SettingsItem settings = manager.GetSettings();
                File root = new File(Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryDocuments), "/Rensalia/ergo-analysis");
                CommonPath = root.Path;

                // Exists is checked first because Mkdirs returns false for a folder that is
                // already there, so Mkdirs only decides the result when the folder is absent.
                if (!root.Exists() && !root.Mkdirs())
                {
                    Log.Debug("CSVDatabase", "failed to create directory");
                    return false;
                }
            }
            catch (System.Exception)
            {
                return false;
            }
            return true;
        }

        public string InitFile(string fileName)
        {
            FileName = fileName;
            File currentRecord = SetMeasurementFile();
            if (currentRecord != null)
                return currentRecord.AbsolutePath;
            else
                return ""; //Unable to create measurement file
        }

        /// <summary>
        /// Points at a file directly in the base folder, so log.txt gives CommonPath/log.txt. Only
        /// the folder is created here; the file appears on the first WriteToFile. Returns null if
        /// building the path throws.
        /// </summary>
        public File InitLog(string fileName)
        {
            try
            {
                File root = new File(CommonPath + File.Separator);
                root.Mkdirs();
                _measurementFile = new File(root.Path + File.Separator + fileName);

                if (_measurementFile != null)
                    return _measurementFile;
                else
                    return null;
            }
            catch (System.Exception ex)
            {
                string error = ex.Message;
                return null;
            }
        }


        /// <summary>
        /// Each measurement gets its own subfolder named after FileName, holding a file of the same
        /// name plus .csv. For CommonPath /base and FileName run1 the result is
        /// /base/run1/run1.csv. Returns null after logging when an exception is thrown.
        /// </summary>
        public File SetMeasurementFile()
        {
            try
            {
                File root = new File(CommonPath + File.Separator + FileName);
                //Create directories if they don't already exist

                root.Mkdirs();
                _measurementFile = new File(root.Path + File.Separator + FileName + ".csv");

                if (_measurementFile != null)
                    return _measurementFile;
                else
                    return null;
            }
            catch (System.Exception ex)
            {
                string error = ex.Message;
                Logger.WriteLog("Cannot set measurement file! - " + ex.Message);
                return null;
            }
        }



        public void WriteToFile(Java.Lang.String stringToWrite, bool appendLine)
        {
            if (_measurementFile != null)
            {
                try
                {
                    Java.Lang.String separator = new Java.Lang.String("\n");
                    // Append mode creates the file if it is absent and keeps existing content, so
                    // successive calls build the file up; write errors are only logged.
                    var fos = new FileOutputStream(_measurementFile, true);
                    try
                    {
                        fos.Write(stringToWrite.GetBytes());
                        if (appendLine)
                            fos.Write(separator.GetBytes());
                    }
                    catch (System.Exception writeEx)
                    {
                        Log.Debug("CSVDatabase", writeEx.Message);
                    }
                    finally
                    {
                        fos.Close();
                    }
                }
                catch (System.Exception ex)
                {
                    Log.Debug("CSVDatabase", ex.Message);
                }
            }

        }


        /// <summary>
        /// Returns the whole file as text, with every line ending in a newline even if the last
        /// line had none. Returns the empty string when no file is set or reading fails.
        /// </summary>
        public string ReadLogFile()
        {
            string ret = "";
            if (_measurementFile != null)
            {
                try
                {
                    StringBuffer str = new StringBuffer("");
                    using FileStream fIn = new FileStream(_measurementFile.ToString(), FileMode.Open);
                    InputStreamReader isr = new InputStreamReader(fIn);
                    var bufferedReader = new BufferedReader(isr);
                    string line = bufferedReader.ReadLine();
                    while (line != null)
                    {
                        str.Append(line + "\n");
                        line = bufferedReader.ReadLine();
                    }
                    isr.Close();
                    ret = str.ToString();
                }
                catch (System.Exception ex)
                {
                    string test = ex.Message;
                }
            }
            return ret;
        }


        /// <summary>
        /// Opening with append set to false truncates the file to zero length, and the empty write
        /// adds nothing; failures are swallowed.
        /// </summary>
        public void ClearLog()
        {
            try
            {
                if (_measurementFile != null)
                {
                    Java.Lang.String clear = new Java.Lang.String("");
                    var fos = new FileOutputStream(_measurementFile, false);
                    try
                    {
                        fos.Write(clear.GetBytes());
                    }
                    catch (System.Exception writeEx)
                    {
                        string error = writeEx.ToString();
                    }
                    finally
                    {
                        fos.Close();
                    }
                }
            }
            catch (System.Exception ex)
            {
                string test = ex.Message;
            }
        }
    }
}
