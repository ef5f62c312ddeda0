/*
 * Checks Global's static helpers and the login singleton without a form. Ui.Args writes a command
 * line to the parameter file and runs ParseCommandLine, and the tests then read Global.param. The
 * other tests cover GetParam prefix matching, fixed-position date parsing, tooltip tables loaded
 * from HINT files, logging gated by the log switch, and the LoggedIn event. All tests share
 * Global.param and LoginManager.Instance, which is why each one sets or restores what it uses.
 */
using System;
using System.IO;
using System.Windows.Forms;
using DVTel.API;
using DVTel.API.Common;
using Xunit;

namespace DvTelPlayer.Tests
{
    public class RuleTests
    {
        [Fact]
        public void ParseCommandLineReadsEachSwitch()
        {
            // A bare /password gives an empty string and the quoted camera keeps its space. The
            // preset is split on commas without trimming, giving "1", "3", " 5". The language is
            // upper-cased, and "/until bad" leaves null.
            Ui.Args("ip localhost /user op /password /camera \"Front Door\" /preset 1,3, 5 /language fr /goto 2026-03-04T05:06:07 /until bad /single /log");

            Assert.Equal("localhost", Global.param["ip"]);
            Assert.Equal("op", Global.param["user"]);
            Assert.Equal("", Global.param["password"]);
            Assert.Equal("Front Door", Global.param["camera"]);
            Assert.Equal(new[] { "1", "3", " 5" }, (string[])Global.param["preset"]);
            Assert.Equal("FR", Global.param["language"]);
            Assert.Equal(new DateTime(2026, 3, 4, 5, 6, 7), Global.param["goto"]);
            Assert.Null(Global.param["until"]);
            Assert.Equal("playbackmode", Global.param["mode"]);
            Assert.Equal(true, Global.param["single"]);
            Assert.Equal(true, Global.param["log"]);
            Assert.Equal(false, Global.param["mini"]);
        }

        [Fact]
        public void AbsentSwitchesAreNullAndAnUnparsableGotoMeansLive()
        {
            // Month 13 cannot be parsed, so goto stays null and the mode falls back to livemode.
            // Absent switches read as null, or false for /single, and the language defaults to EN.
            Ui.Args("ip localhost /goto 2026-13-01T00:00:00");

            Assert.Null(Global.param["camera"]);
            Assert.Null(Global.param["user"]);
            Assert.Null(Global.param["preset"]);
            Assert.Null(Global.param["goto"]);
            Assert.Equal("EN", Global.param["language"]);
            Assert.Equal("livemode", Global.param["mode"]);
            Assert.Equal(false, Global.param["single"]);
        }

        [Fact]
        public void GetParamMatchesTheFirstPrefixAndGivesTrueForABareSwitch()
        {
            // GetParam reads Global.commandline directly, not param.dat.
            Global.commandline = "cam 2 /camera 5 /mini";

            // "cam" matches the leading "cam 2" before "/camera 5" is reached, and "m" matches
            // "/mini" as a prefix; a switch with no value gives the string "true".
            Assert.Equal("2", Global.GetParam("cam"));
            Assert.Equal("true", Global.GetParam("mini"));
            Assert.Equal("true", Global.GetParam("m"));
            Assert.Null(Global.GetParam("user"));
        }

        [Fact]
        public void ParseDateTimeReadsFixedPositions()
        {
            // Separators are not checked, only the digit positions; a string without seconds
            // throws instead of returning a partial time.
            Assert.Equal(new DateTime(2011, 1, 21, 18, 0, 5), Global.ParseDateTime("2011/01/21 18.00.05"));
            Assert.Throws<ArgumentOutOfRangeException>(() => Global.ParseDateTime("2011-01-21T18:00"));
            Assert.False(Global.IsDateTime(null));
            Assert.False(Global.IsDateTime("  "));
        }

        [Fact]
        public void LoadTooltipsReadsTheLanguagesFileAndForgetsTheLastOne()
        {
            // Keys are read as the four-digit numbers that open each line, so "7 ..." loads
            // nothing and "1030 " loads an empty text.
            File.WriteAllText(Path.Combine(Application.StartupPath, "HINT", "DVR_XX.txt"), "1011 One tile\n7 too short a key\n1030 \n");
            Global.param["language"] = "EN";
            Global.LoadTooltips();
            Assert.Equal("Single view", Global.GetToolTip(Global.IDR_btnView1));
            Assert.Equal("Fast forward", Global.GetToolTip(Global.IDC_btnFastForward));

            Global.param["language"] = "XX";
            // Loading XX replaces the EN table, so fast forward's English tooltip is gone.
            Global.LoadTooltips();
            Assert.Equal("One tile", Global.GetToolTip(1011));
            Assert.Equal("", Global.GetToolTip(7));
            Assert.Equal("", Global.GetToolTip(1030));
            Assert.Equal("", Global.GetToolTip(Global.IDC_btnFastForward));

            Global.param["language"] = "ZZ";
            // With no DVR_ZZ.txt present, the table ends up empty.
            Global.LoadTooltips();
            Assert.Equal("", Global.GetToolTip(1011));
        }

        [Fact]
        public void LoggerWritesOnlyUnderLog()
        {
            string file = Path.Combine(Application.StartupPath, Logger.default_logfile);
            // The file is deleted first so that the existence check reflects only this test's
            // logging.
            File.Delete(file);
            Global.param["log"] = false;
            Logger.Log("hidden");
            Assert.False(File.Exists(file));

            Global.param["log"] = true;
            Logger.Log("shown");
            Logger.Log(new InvalidOperationException("failed"));
            // Logging is switched off before reading so later tests write nothing.
            Global.param["log"] = false;
            string log = File.ReadAllText(file);
            Assert.Contains(": shown", log);
            // The exception overload writes the type name followed by the message.
            Assert.Contains("InvalidOperationException: failed", log);
            Assert.DoesNotContain("hidden", log);
        }

        [Fact]
        public void WrongPasswordReachesLoggedInAndLogsNoSystemInAndTheNextLoginOnce()
        {
            Ui.Args(Ui.Login);
            string directory = null;
            Exception failure = null;
            int calls = 0;
            LoggedInHandler handler = (d, e) => { directory = d; failure = e; calls++; };
            LoginManager.Instance.LoggedIn += handler;
            try
            {
                // A failed login still raises LoggedIn, with a null directory and an exception
                // carrying the user message.
                LoginManager.Instance.Login("127.0.0.1", "admin", "wrong");
                Assert.Null(directory);
                Assert.Equal("Wrong user name or password.", ((IDVTelException)failure).UserMessage);
                Assert.False(DvtelSystemsManagerProvider.Instance.DvtelSystemsManager.IsDvtelSystemLoggedIn("127.0.0.1", "admin", "wrong"));

                LoginManager.Instance.Login("127.0.0.1", "viewer", "1234");
                Assert.Equal("127.0.0.1", directory);
                // Two calls means each login raised the event exactly once.
                Assert.Equal(2, calls);
            }
            finally
            {
                // The handler is removed and the session ended so the singleton carries neither
                // into later tests.
                LoginManager.Instance.LoggedIn -= handler;
                LoginManager.Instance.Logoff();
            }
        }
    }
}
