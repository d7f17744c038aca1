/*
 * Funnels every debug-log call through one lock around a single CSVWriter. WriteLog creates that
 * writer on first use, but ReadLog and ClearLog need InitLog or WriteLog to have run first.
 */
using TalvaRio.DataAccess;

namespace TalvaRio.Debug
{
    /// <summary>
    /// The app's debug log, log.txt beside the exercise files
    /// </summary>
    public static class Logger
    {
        private static CSVWriter mLogWriter;
        private static object locker = new object();

        public static void InitLog()
        {
            lock (locker)
            {
                mLogWriter = new CSVWriter();
                mLogWriter.InitWriterForLog();
            }
        }

        public static void WriteLog(string text)
        {
            lock (locker)
            {
                // Calling InitLog while this thread already holds the lock is allowed, because a
                // C# lock can be re-entered by the thread that holds it.
                if (mLogWriter == null)
                    InitLog();
                mLogWriter.WriteLog(text, true);
            }
        }

        public static string ReadLog()
        {
            lock (locker)
            {
                return mLogWriter.ReadLog();
            }
        }

        public static void ClearLog()
        {
            lock (locker)
            {
                mLogWriter.ClearLog();
            }
        }
    }
}
