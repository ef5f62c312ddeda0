/*
 * Parses startup switches from the process command line, or from a fixed file, into the shared
 * `param` table, and loads per-language tooltip text. ParseCommandLine fills `commandline` first,
 * and every GetParam call then splits that string on '/'. It must therefore run before GetParam,
 * and before LoadTooltips, which reads `param["language"]`. Date switches are checked with
 * IsDateTime and converted by ParseDateTime. The "mode" entry follows from whether a goto date
 * parsed.
 */
using System;
using System.IO;
using System.Collections;
using System.Windows.Forms;

namespace DvTelPlayer
{
    class Global
    {
        public const int WM_CAMERA = 1124;
        public const int WM_INIT = 1125;
        public const int WM_PLAY = 1126;
        public const int WM_RETURN = 1127;

        public const int VIEWER_MODE_LIVE = 0;
        public const int VIEWER_MODE_PLAYBACK = 1;

        /// <summary>
        /// Values are strings, bools, a string[] for "preset" and DateTime for "goto"/"until". Keys
        /// for absent switches hold null, except "preset", "goto" and "until", which are only set
        /// when a usable value was given.
        /// </summary>
        public static Hashtable param = new Hashtable();
        /// <summary>
        /// Keyed by the id text read from the hint file. LoadTooltips replaces this table
        /// wholesale.
        /// </summary>
        public static Hashtable tooltips = new Hashtable();
        public static String commandline = "";

        public const int IDR_btnLEFT = 1000;
        public const int IDR_btnDOWN = 1001;
        public const int IDR_btnRIGHT = 1002;
        public const int IDC_CBPRESET = 1003;
        public const int IDC_VIEW = 1004;
        public const int IDR_btnUP = 1005;
        public const int IDR_btnZOOMIN = 1006;
        public const int IDR_btnZOOMOUT = 1007;
        public const int IDR_btnFOCUSFAR = 1008;
        public const int IDR_btnFOCUSNEAR = 1009;
        public const int IDC_CAMERA = 1010;
        
        public const int IDR_btnView1 = 1011;
        public const int IDC_SPIN = 1012;
        public const int IDR_btnView4 = 1013;
        public const int IDR_btnView9 = 1014;
        public const int IDR_btnView16 = 1015;

        public const int IDC_btnBack = 1020;         // Backward, storyboard backward
        public const int IDC_btnForward = 1021;		// Forward,storyboard forward
        public const int IDC_btnPause = 1022;        // pause
        public const int IDC_btnStop = 1023;         // stop
        public const int IDC_btnFastForward = 1025;	// fast forward
        public const int IDC_sdSpeed = 1024;         // speed 
        public const int IDC_GBGOTO = 1025;			// goto time panel
        public const int IDC_DATA = 1026;	     	// playback date // IDC_DATAPICKER9
        public const int IDC_TIME = 1027;       		// playback time // IDC_DATAPICKER2
        public const int IDC_cbCamera = 1028;		// camera list
        public const int IDC_btnGoto = 1029;			// go to time
        
        public const int IDR_btnPrev = 1030;
        public const int IDR_btnNext = 1031;
        public const int IDR_btnVideo = 1032;

        public static void ParseCommandLine(string type)
        {
            if (type == "console")
            {
                // Skips "exe" plus two more characters, e.g. the closing quote and space in
                // "…Player.exe" /ip …, so parsing starts at the first '/'. A command line that
                // ends before them has no switches.
                int p = System.Environment.CommandLine.IndexOf("exe");

                commandline = System.Environment.CommandLine.Length > p + 5 ? System.Environment.CommandLine.Substring(p + 5) : "";
            }
            else
            {
                // In the non-console path the whole file becomes the switch string. A missing file
                // throws out of ParseCommandLine before any entry is set.
                commandline = File.ReadAllText("c:\\param.dat");
            }

            //extract ip/port
            param["ip"] = GetParam("ip");
            //extract username
            param["user"] = GetParam("user");

            //extrant password
            param["password"] = GetParam("password");

            string s = GetParam("language");
            // A missing switch falls back to "EN". A bare "/language" makes GetParam return
            // "true", which is stored as "TRUE".
            param["language"] = string.IsNullOrEmpty(s) ? "EN" : s.ToUpper();

            //current camera
            string camera = GetParam("camera");
            // Quotes are stripped, so `/camera "Gate 2"` is stored as Gate 2.
            param["camera"] = camera == null ? null : camera.Replace("\"", "");

            //preset list
            string lp = GetParam("preset");
            // The value is split on commas, so "/preset 1,2,3" gives {"1","2","3"}. A bare
            // "/preset" gives {"true"}.
            if (!string.IsNullOrEmpty(lp))
                param["preset"] = lp.Split(",".ToCharArray());

            //goto date time for playback
            string sGoto = GetParam("goto");
            // An absent switch passes null, which IsDateTime rejects, so "goto" is left unset.
            if (IsDateTime(sGoto))
                param["goto"] = ParseDateTime(sGoto);

            //until date time for playback
            string sUntil = GetParam("until");
            if (IsDateTime(sUntil))
                param["until"] = ParseDateTime(sUntil);

            //single camera layout only
            param["single"] = GetParam("single") == "true";

            //show log window
            param["log"] = GetParam("log") == "true";

            // Only a valid goto date selects playback. An "until" date given without "goto" stays
            // in live mode.
            param["mode"] = (param["goto"] == null) ? "livemode" : "playbackmode";

            // Like "single" and "log", this flag is true only for a bare switch or the literal
            // value "true".
            param["mini"] = GetParam("mini") == "true";
        }

        public static string GetParam(string strParam)
        {
            char[] cf = { '/' };
            string[] parts = Global.commandline.Split(cf);

            foreach (string s in parts)
            {
                if (s.StartsWith(strParam))
                {
                    int p = s.IndexOf(' ');
                    string v = "";
                    if (p >= 0)
                    {
                        v = (s.Length > (p + 1)) ? s.Substring(p + 1) : "";
                        v = v.Trim();
                    }


                    // A switch with no value acts as a flag and returns "true". Only "password"
                    // returns "" instead, so an empty password is not sent as "true".
                    if (string.IsNullOrEmpty(v))
                    {
                        if (strParam != "password")
                            return "true";
                        else
                            return "";
                    }
                    else
                        return v.Trim();
                }
            }

            return null;
        }

        /// <summary>
        /// False for null or blank input, and for anything ParseDateTime throws on: strings shorter
        /// than 19 characters, non-numeric fields, or out-of-range dates.
        /// </summary>
        public static bool IsDateTime(string s)
        {
            try
            {
                if (string.IsNullOrEmpty(s.Trim()))
                    return false;

                ParseDateTime(s);
                return true;
            }
            catch (Exception exc)
            {
                return false;
            }
        }

        /// <summary>
        /// Reads fields at fixed offsets and ignores the separator characters. So "2011-01-21
        /// 18:00:00" parses the same as the T form, giving 21 January 2011 at 18:00:00.
        /// </summary>
        public static DateTime ParseDateTime(string s)
        {
            //2011-01-21T18:00:00
            int yyyy = Convert.ToInt32(s.Substring(0, 4));
            int mm = Convert.ToInt32(s.Substring(5, 2));
            int dd = Convert.ToInt32(s.Substring(8, 2));
            int hh = Convert.ToInt32(s.Substring(11, 2));
            int mi = Convert.ToInt32(s.Substring(14, 2));
            int ss = Convert.ToInt32(s.Substring(17, 2));

            return new DateTime(yyyy, mm, dd, hh, mi, ss);
        }

        /// <summary>
        /// True only when int.Parse succeeds. Null, blank, non-digit or out-of-range text gives
        /// false.
        /// </summary>
        public static bool IsInt(string s)
        {
            try
            {
                int.Parse(s);
                return true;
            }
            catch (Exception e)
            {
                return false;
            }
        }

        /// <summary>
        /// Returns "" for ids with no entry in the loaded file.
        /// </summary>
        public static string GetToolTip(int id)
        {
            if (tooltips[id.ToString()] == null)
                return "";
            else
                return tooltips[id.ToString()].ToString();
        }

        /// <summary>
        /// Reads StartupPath\HINT\DVR_&lt;language&gt;.txt, so "EN" reads DVR_EN.txt. Each line is
        /// split at its first space into key and tooltip text. A space at index 0 or 1 skips the
        /// line, so keys need at least two characters. A missing file, or a null language before
        /// ParseCommandLine has run, is swallowed and leaves the table empty or partly filled.
        /// </summary>
        public static void LoadTooltips()
        {
            try
            {
                tooltips = new Hashtable();

                string path = Application.StartupPath + "\\HINT\\DVR_" + param["language"].ToString() + ".txt";

                StreamReader sr = new StreamReader(path);
                while (sr.Peek() >= 0)
                {
                    string s = sr.ReadLine();
                    int p = s.IndexOf(' ');
                    if (p > 1)
                    {
                        string v = (s.Length > (p + 1)) ? s.Substring(p + 1) : "";
                        string k = s.Substring(0, p);
                        if (!string.IsNullOrEmpty(k.Trim()))
                            tooltips[k] = v;
                    }
                }
                sr.Close();
            }
            catch (Exception e)
            {
            }
        }
    }
}
