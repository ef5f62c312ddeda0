/*
 * Drives the Playback form through the Ui helper. Each test starts a form on the helper's UI
 * thread from a command line that carries a login, a camera and a goto/until window. It then waits
 * until tile 0 of picPlayBack plays a scene and checks that tile's camera name, its video text or
 * the form's controls. A finally block always disposes the form and logs off, so the next test's
 * login starts without this one's subscriptions.
 */
using System;
using System.Windows.Forms;
using DVTel.API.Entities.Physical;
using DVTel.API.Entities.Physical.Enums;
using Utility.ModifyRegistry;
using Xunit;

namespace DvTelPlayer.Tests
{
    public class PlaybackTests
    {
        /// <summary>
        /// The goto switch is appended to every start; RuleTests show that a parsable goto sets
        /// playbackmode, so each form opens on the archive rather than live.
        /// </summary>
        private const string Goto = "/goto 2026-11-02T08:30:00 /until 2026-11-02T09:15:00";

        private static Playback Start(string camera)
        {
            // Ui.Login supplies ip, user and password, and the camera value is matched against the
            // names in the directory file that Ui writes.
            Playback playback = Ui.Show<Playback>(Ui.Login + "/camera " + camera + " " + Goto);
            // Playing gives null until a controller is parented to the tile, so this polls for up
            // to 20 seconds before failing.
            Assert.True(Ui.Until(() => Ui.Playing(playback, "picPlayBack", 0) != null));
            return playback;
        }

        private static string Video(Playback playback)
        {
            // The controller's Text lists the playback state line by line (archive range,
            // direction and speed, zoom), which is what the tests match against.
            return Ui.On(() => Ui.Tile(playback, "picPlayBack", 0).VideoController.Control.Text);
        }

        [Fact]
        public void PlaysTheChosenCameraFromGotoToUntilAndGotoPlaysAnother()
        {
            Playback playback = Start("2");
            try
            {
                // Camera "2" picks the second directory camera, and the expected text shows the
                // goto and until times joined by " - ".
                Assert.Equal("02 Hall", Ui.Playing(playback, "picPlayBack", 0));
                Assert.Contains("archive 2026-11-02 08:30:00 - 2026-11-02 09:15:00\nforward x1", Video(playback));
                Assert.Equal("DVTelViewer", Ui.On(() => playback.Text));

                Ui.On(() =>
                {
                    // Index 4 is the fifth camera, "05 Roof"; the date is taken from dtpDate and
                    // only the time of day from dtpTime, as the next assertion's text shows.
                    Ui.Get<ComboBox>(playback, "comCamera").SelectedIndex = 4;
                    Ui.Get<DateTimePicker>(playback, "dtpDate").Value = new DateTime(2026, 10, 5);
                    Ui.Get<DateTimePicker>(playback, "dtpTime").Value = new DateTime(2026, 1, 1, 17, 45, 10);
                    Ui.Get<Button>(playback, "btnGoto").PerformClick();
                });
                Assert.True(Ui.Until(() => Ui.Playing(playback, "picPlayBack", 0) == "05 Roof"));
                // Only the start of the range is checked, since this goto sets no new until.
                Assert.Contains("archive 2026-10-05 17:45:10 - ", Video(playback));
            }
            finally
            {
                Ui.Close(playback);
            }
        }

        [Fact]
        public void ACameraThatMatchesNoneStartsTheFirst()
        {
            Playback playback = Start("9");
            try
            {
                // Camera "9" matches no name, so the first directory camera is played instead.
                Assert.Equal("01 Gate", Ui.Playing(playback, "picPlayBack", 0));
                Assert.True(Ui.On(() => Ui.Get<GroupBox>(playback, "g").Enabled));
            }
            finally
            {
                Ui.Close(playback);
            }
        }

        [Fact]
        public void TransportButtonsSetTheArchiveAndTheSliderFollowsAndDrivesThem()
        {
            Playback playback = Start("1");
            try
            {
                IArchiveController archive = Ui.On(() => (IArchiveController)Ui.Tile(playback, "picPlayBack", 0).VideoController);
                TrackBar slider = Ui.On(() => Ui.Get<TrackBar>(playback, "sdSpeed"));
                // Buttons and expected speeds are paired by index; the slider should read i - 1,
                // so back gives -1, pause 0, forward 1 and fast forward 2.
                string[] buttons = { "btnBack", "btnPause", "btnForward", "btnFF" };
                // Pause leaves the archive speed as it was after back (Way1_X1) and only the video
                // text reports "paused".
                Speeds[] speeds = { Speeds.Way1_X1, Speeds.Way1_X1, Speeds.Way2_X1, Speeds.Way2_X4 };
                for (int i = 0; i < buttons.Length; i++)
                {
                    Ui.On(() => Ui.Get<Button>(playback, buttons[i]).PerformClick());
                    Assert.Equal(i - 1, Ui.On(() => slider.Value));
                    Assert.Equal(speeds[i], archive.Speed);
                    // Only the pause button, at i == 1, should leave the video paused.
                    Assert.Equal(i == 1, Video(playback).EndsWith("paused\ndigital zoom 0"));
                }

                // Setting the slider drives playback the other way: 0 pauses and -1 rewinds at x1.
                Ui.On(() => slider.Value = 0);
                Assert.EndsWith("paused\ndigital zoom 0", Video(playback));
                Ui.On(() => slider.Value = -1);
                Assert.EndsWith("rewind x1\ndigital zoom 0", Video(playback));
                // The slider's tooltip follows its value, so at -1 it reads "Rewind".
                Assert.Equal("Rewind", Ui.On(() => Ui.Get<ToolTip>(playback, "tt").GetToolTip(slider)));
                Assert.Equal("Fast forward", Ui.On(() => Ui.Get<ToolTip>(playback, "tt").GetToolTip(Ui.Get<Button>(playback, "btnFF"))));
            }
            finally
            {
                Ui.Close(playback);
            }
        }

        [Fact]
        public void SecondStartWithSingleReplaysTheRunningWindowAtItsTime()
        {
            Playback playback = Start("3");
            try
            {
                // A second start with /single for the same camera is expected to return 1, and the
                // running window should move to the new goto time.
                Assert.Equal(1, LiveTests.Start("/" + Ui.Login + "/camera 3 /goto 2026-11-20T06:00:00 /until 2026-11-20T07:00:00 /single"));
                Assert.True(Ui.Until(() => Video(playback).Contains("archive 2026-11-20 06:00:00 - ")));
                Assert.Equal("03 Yard", Ui.Playing(playback, "picPlayBack", 0));
            }
            finally
            {
                Ui.Close(playback);
            }
        }

        [Fact]
        public void ClosingMinimizesUnlessSwitchIsOne()
        {
            // The SWITCH value under this key decides whether closing the form minimizes it or
            // disposes it.
            ModifyRegistry registry = new ModifyRegistry() { SubKey = "SOFTWARE\\DDS\\DVTelViewer" };
            Playback playback = Start("1");
            try
            {
                registry.Write("SWITCH", "0");
                Ui.On(() => playback.Close());
                // With SWITCH "0", Close only minimizes, so the form must still be alive.
                Assert.True(Ui.Until(() => playback.WindowState == FormWindowState.Minimized));
                Assert.False(playback.IsDisposed);

                registry.Write("SWITCH", "1");
                Ui.On(() => playback.WindowState = FormWindowState.Normal);
                Ui.On(() => playback.Close());
                // With SWITCH "1", Close disposes the form at once, so no polling is needed.
                Assert.True(playback.IsDisposed);
            }
            finally
            {
                // SWITCH is put back to "0" so that later forms keep the minimizing behaviour.
                registry.Write("SWITCH", "0");
                Ui.Close(playback);
            }
        }
    }
}
