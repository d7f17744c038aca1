/*
 * Merges heart-rate readings into an existing semicolon-separated CSV on a background task. Parse
 * first turns the raw data into a timestamp-to-value table via ParseData. It then copies the CSV
 * line by line into a sibling file ending in _HR.csv, replacing the text "hr" in each row whose
 * first-column time matches a table key. OnParseDataChanged fires once during parsing and
 * OnPatchDataChanged after each row, both on the worker thread. The task result is false when the
 * CSV is missing or any step throws, and true otherwise.
 */
using Android.OS;
using TalvaRio.Debug;
using System;
using System.Collections;
using System.IO;
using System.Threading.Tasks;

namespace TalvaRio.Framework {
    public class ParseHeartRateToCSV {

        public delegate void ParserDataEvent(object sender, ProgressEventArgs e);
        public event ParserDataEvent OnParseDataChanged;

        public delegate void PatchDataEvent(object sender, ProgressEventArgs e);
        public event PatchDataEvent OnPatchDataChanged;


        public Task<bool> Parse(string csvPath, string data) {
            return Task.Run(() => {
                try {
                    // A null or missing path returns false before any output file is created.
                    if (csvPath != null && File.Exists(csvPath)) {
                        Hashtable heartRates = ParseData(data);

                        // For example, "run.csv" becomes "run_HR.csv"; every ".csv" in the path is
                        // replaced, and a path without ".csv" yields the same path, which the
                        // check before deleting guards against.
                        string newfile = csvPath.Replace(".csv", "_HR.csv");
                        // The old output must be deleted because it is opened for append below;
                        // without this, a rerun would add rows after the previous output.
                        if (File.Exists(newfile)) {
                            // Note that there is a "but" here !!!
                            // Since we will do this operation in a background thread it is entirely
                            // up to the UI if it is doing something with the file or not.
                            // If the UI do something with the file like unziping or uploading,
                            // and this try deleting the same file after the link between and patching
                            // offcourse, both operations might crach :-(

                            if (newfile != csvPath) {  // double check to be safe
                                File.Delete(newfile);
                            }                            
                        }
                        // The true argument makes the reader detect the encoding from a byte order
                        // mark.
                        using (StreamReader sr = new StreamReader(csvPath, true)) {
                            using (StreamWriter sw = File.AppendText(newfile)) {
                                string line;
                                int counter = 0;
                                int matches = 0;
                                while ((line = sr.ReadLine()) != null) {
                                    counter++;
                                    string[] cols = line.Split(';');
                                    DateTime datecol = new DateTime();
                                    // On a failed parse, such as a header row, datecol is
                                    // DateTime.MinValue, which matches a table key made from an
                                    // unparseable HR time.
                                    DateTime.TryParse(cols[0], out datecol);
                                    bool found = false;
                                    foreach (var key in heartRates.Keys) {
                                        DateTime hrDateKey = (DateTime)key;
                                        // Both sides are formatted with the current culture's
                                        // default pattern, which has no milliseconds, so times
                                        // that differ only by fractions of a second match; every
                                        // row scans all keys.
                                        if (datecol.ToString() == hrDateKey.ToString()) {
                                            // For example, "12:00:01;hr;x" with 72 becomes
                                            // "12:00:01;72;x". The number is written in the
                                            // current culture, so it may use a comma as the
                                            // decimal separator.
                                            sw.WriteLine(line.Replace("hr", ((double)heartRates[key]).ToString()));
                                            found = true;
                                            matches++;
                                            break;
                                        }
                                    }
                                    if (!found) {
                                        sw.WriteLine(line);
                                    }
                                    if (OnPatchDataChanged != null) {
                                        // For example, 30 matches against 120 keys reports 25 %;
                                        // an empty table gives NaN, and a null table from
                                        // ParseData throws here and ends with false.
                                        OnPatchDataChanged(this, new ProgressEventArgs("Patched: " + matches + " of " + heartRates.Count + " rows --" + (Math.Round(((double)matches / heartRates.Count) * 100, 1)) + " %"));
                                    }
                                }
                            }
                        }
                        // The count logged is the table size, not the number of rows that matched.
                        Logger.WriteLog("Heartrate patching done! -- " + heartRates.Count + " rows patched.");
                        return true;
                    } else return false;
                } catch (Exception er) {
                    Logger.WriteLog("Heartrate patching exception! -- " + er.Message);
                    return false;
                }
            });
        }
        private Hashtable ParseData(string data) {
            Hashtable result = new Hashtable();
            // Null data throws here; the exception is caught in Parse, which returns false. A
            // trailing carriage return from CRLF input stays on the HR column, but double.TryParse
            // accepts trailing whitespace.
            string[] rows = data.Split('\n');
            Logger.WriteLog("Received " + rows.Length + " rows of HR data!");
            if (OnParseDataChanged != null) {
                OnParseDataChanged(this, new ProgressEventArgs("Parsing: " + rows.Length + " Heart rate rows..."));
            }
            try {
                foreach (string row in rows) {
                    string[] cols = row.Split(';');
                    if (cols != null && cols.Length > 1) {
                        string time = cols[0];
                        string hr = cols[1];
                        DateTime dt = new DateTime();
                        DateTime.TryParse(time, out dt);
                        // Rows with a non-numeric HR are skipped, while an unparseable time still
                        // becomes a DateTime.MinValue key.
                        if (!double.TryParse(hr, out double doublehr))
                            continue;

                        // Only the first reading for each timestamp is kept; without this check,
                        // Hashtable.Add would throw on a duplicate.
                        if (!result.ContainsKey(dt)) {
                            result.Add(dt, doublehr);
                        }
                    }  
                }
                return result;
            } catch (Exception er) {
                Logger.WriteLog("Heartrate parse exception! -- " + er.Message);
                return null;
            }
        }
    }
}
