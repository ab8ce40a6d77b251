/*
 * Appends each exception, with its inner-exception chain, to an ErrorLogs.txt file beside the
 * current request. A shared lock makes concurrent requests in this process write whole entries in
 * turn.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Web;

namespace ElraTor.Helper
{
    public class ErrorLogger
    {
        private static readonly object logLock = new object();

        public static void LogError(Exception ex)
        {
            string appPath = Path.Combine(HttpContext.Current.Server.MapPath("ErrorLogs.txt"));
            lock (logLock)
            using (StreamWriter errorWriter = new StreamWriter(appPath, true))
            {
                errorWriter.WriteLine("-----------------------------------------------------------------------------");
                errorWriter.WriteLine("Date : " + DateTime.Now.ToString());
                errorWriter.WriteLine();
                // Walks from the outermost exception to the innermost, writing the type, message
                // and stack trace of each level.
                while (ex != null)
                {
                    errorWriter.WriteLine(ex.GetType().FullName);
                    errorWriter.WriteLine("Message : " + ex.Message);
                    errorWriter.WriteLine("StackTrace : " + ex.StackTrace);
                    ex = ex.InnerException;
                }
            }
        }
    }
}
