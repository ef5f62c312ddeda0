/*
 * Appends timestamped lines to a log file and, by default, echoes them to the console. Nothing is
 * written unless the "log" switch in Global.param is true. Any error while writing is swallowed.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace DvTelPlayer
{
    public class Logger
    {
        public static string default_logfile = "DvTelPlayer.log";
        public static bool output_console = true;

        public static void Log(Exception e, string file)
        {
            // The exception text is followed by its stack trace on a tab-indented line.
            Log(e.ToString() + "\r\n\t" + e.StackTrace, file);
        }

        public static void Log(string message, string file)
        {
            try
            {
                if (Global.param["log"] == null)
                    return;

                if (!Convert.ToBoolean(Global.param["log"]))
                    return;
                
                // A name without a backslash is placed in the startup folder, and an empty name
                // uses default_logfile. A null name throws here and is swallowed, so nothing is
                // logged.
                if (!file.Contains("\\"))
                {
                    if (string.IsNullOrEmpty(file))
                        file = default_logfile;
                    
                    file = Application.StartupPath + "\\" + file;
                }
                
                using (StreamWriter sw = File.AppendText( file))
                    sw.WriteLine(DateTime.Now.ToString() + ": " + message);

                if (output_console)
                    Console.WriteLine(DateTime.Now.ToString() + ": " + message);
            }
            catch (Exception e)
            {
            }
        }

        public static void Log(Exception e)
        {
            Log(e, Application.StartupPath + "\\" + default_logfile);
        }

        public static void Log(string s)
        {
            Log(s, Application.StartupPath + "\\" + default_logfile);
        }
    }
}
