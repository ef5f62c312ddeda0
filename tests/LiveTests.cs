/*
 * Checks the Live window end to end with xUnit. Most tests create it with Ui.Login plus a /camera
 * argument and wait until tile 0 of picLive shows that camera's name. They then set buttons, check
 * boxes or text boxes, raise mouse events or post a window message, and assert on the cells, the
 * camerasList.txt file, captured console output or the tray icon. Every test calls Ui.Close in a
 * finally block, so a failed assertion does not leave its window open for the next test.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace DvTelPlayer.Tests
{
    public class LiveTests
    {
        private static string Text(Live live, string control)
        {
            return Ui.On(() => Ui.Get<Control>(live, control).Text);
        }

        [Fact]
        public void LogsInWritesTheCameraListAndPlaysTheChosenCamera()
        {
            // The list file beside the executable is deleted first, so the ReadAllLines below can
            // only pass if this login wrote the file again, not if a file from an earlier run is
            // still there.
            string list = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "camerasList.txt");
            File.Delete(list);
            Live live = Ui.Show<Live>(Ui.Login + "/camera 3");
            try
            {
                // /camera 3 must end up as 03 Yard in tile 0 before the file and the layout are
                // checked.
                Assert.True(Ui.Until(() => Ui.Playing(live, "picLive", 0) == "03 Yard"));
                Assert.Equal(Ui.Cameras, File.ReadAllLines(list));
                // Single view must hold exactly one child in picLive, not the tiles of a larger
                // layout.
                Assert.Equal(1, Ui.On(() => Ui.Get<Panel>(live, "picLive").Controls.Count));
                Assert.Equal("DVTelViewer", Ui.On(() => live.Text));
            }
            finally
            {
                Ui.Close(live);
            }
        }

        /// <summary>
        /// Each row gives a square grid: 4 cells make 2 columns, 9 make 3 and 16 make 4.
        /// </summary>
        [Theory]
        [InlineData("btnView4", 4, 2)]
        [InlineData("btnView9", 9, 3)]
        [InlineData("btnView16", 16, 4)]
        public void LayoutPlaysTheCameraOfEachCellsIndex(string button, int cells, int columns)
        {
            Live live = Ui.Show<Live>(Ui.Login + "/camera 1");
            try
            {
                Assert.True(Ui.Until(() => Ui.Playing(live, "picLive", 0) == "01 Gate"));
                Ui.On(() => Ui.Get<CheckBox>(live, button).Checked = true);

                // Cells beyond the number of cameras stay empty. For instance, if Ui.Cameras held
                // 7 names, the 9-cell layout would play 7 and the last 2 cells would stay empty.
                int playing = Math.Min(cells, Ui.Cameras.Length);
                Assert.True(Ui.Until(() => Ui.Playing(live, "picLive", playing - 1) != null, 30));
                // The wait above only shows that the last playing cell started. The pause gives
                // any cell that should stay empty, such as the one for 06 Dark, time to fill
                // wrongly before each cell is checked.
                System.Threading.Thread.Sleep(1500);
                // 06 Dark is offline: its cell stays empty and the cells after it still play.
                for (int i = 0; i < cells; i++)
                    Assert.Equal(i < playing && Ui.Cameras[i] != "06 Dark" ? Ui.Cameras[i] : null, Ui.Playing(live, "picLive", i));

                // The tiles must form a columns-by-columns grid, so there are exactly that many
                // distinct Left values and that many distinct Top values.
                TilePanel[] tiles = Enumerable.Range(0, cells).Select(i => Ui.Tile(live, "picLive", i)).ToArray();
                Assert.Equal(columns, tiles.Select(t => t.Left).Distinct().Count());
                Assert.Equal(columns, tiles.Select(t => t.Top).Distinct().Count());
                // Choosing a larger layout must clear the single-view check box.
                Assert.False(Ui.On(() => Ui.Get<CheckBox>(live, "btnView1").Checked));
            }
            finally
            {
                Ui.Close(live);
            }
        }

        [Fact]
        public void SingleViewChosenBeforeLoginStillPlaysAfterIt()
        {
            // The arguments are set before the window is built by hand and before it is shown, so
            // btnView1 is changed while no login has taken place yet.
            Ui.Args(Ui.Login + "/camera 3");
            Live live = Ui.On(() => new Live());
            try
            {
                // With no camera list yet, Play reports the failure in a message box.
                Assert.True(Ui.Dismiss(() => { try { Ui.Get<CheckBox>(live, "btnView1").Checked = false; } catch (NullReferenceException) { } }));
                // Showing the window afterwards must still play camera 3 in tile 0, even though
                // the earlier Play failed.
                Ui.On(() => live.Show());
                Assert.True(Ui.Until(() => Ui.Playing(live, "picLive", 0) == "03 Yard"));
            }
            finally
            {
                Ui.Close(live);
            }
        }

        [Fact]
        public void AnUnwritableCameraListIsReported()
        {
            string list = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "camerasList.txt");
            File.Delete(list);
            // A directory with the list file's name makes writing camerasList.txt fail.
            Directory.CreateDirectory(list);
            Live live = Ui.Show<Live>(Ui.Login + "/camera 1");
            try
            {
                // The failure must raise a message box, and the status label must then name the
                // file.
                Assert.True(Ui.Dismiss());
                Assert.Contains("camerasList.txt", Ui.On(() => Ui.Get<ToolStripStatusLabel>(live, "lbStatus").Text));
            }
            finally
            {
                // The directory is removed before the window is closed, so later tests can write
                // the list file again.
                Directory.Delete(list);
                Ui.Close(live);
            }
        }

        [Fact]
        public void TypingACameraPlaysItInSingleView()
        {
            Live live = Ui.Show<Live>(Ui.Login + "/camera 1");
            try
            {
                Assert.True(Ui.Until(() => Ui.Playing(live, "picLive", 0) == "01 Gate"));
                // Camera 1 first moves to the 4-cell layout, so typing a number below has to
                // switch back from several tiles to single view.
                Ui.On(() => Ui.Get<CheckBox>(live, "btnView4").Checked = true);
                Assert.True(Ui.Until(() => Ui.Playing(live, "picLive", 3) != null));

                // Typing 4 must play 04 Store alone in picLive and check btnView1 again.
                Ui.On(() => Ui.Get<TextBox>(live, "txtCamera").Text = "4");
                Assert.True(Ui.Until(() => Ui.Playing(live, "picLive", 0) == "04 Store"));
                Assert.Equal(1, Ui.On(() => Ui.Get<Panel>(live, "picLive").Controls.Count));
                Assert.True(Ui.On(() => Ui.Get<CheckBox>(live, "btnView1").Checked));
            }
            finally
            {
                Ui.Close(live);
            }
        }

        [Fact]
        public void PtzButtonsAndPresetsDriveTheChosenCamera()
        {
            // The real console writer is kept so the finally block can restore it; otherwise later
            // console writes would keep going into this test's StringWriter.
            TextWriter console = Console.Out;
            StringWriter output = new StringWriter();
            Live live = Ui.Show<Live>(Ui.Login + "/camera 2 /preset 3,4");
            try
            {
                Assert.True(Ui.Until(() => Ui.Playing(live, "picLive", 0) == "02 Hall"));
                Assert.False(Ui.On(() => Ui.Get<GroupBox>(live, "g").Enabled));

                Ui.On(() => Ui.Get<TextBox>(live, "txtCamera").Text = "3");
                Assert.True(Ui.Until(() => Ui.Playing(live, "picLive", 0) == "03 Yard"));
                Assert.True(Ui.On(() => Ui.Get<GroupBox>(live, "g").Enabled));

                // Output is captured only from here, after the camera switches, so only the
                // button, the preset and the release are recorded.
                Console.SetOut(output);
                Button left = Ui.On(() => Ui.Get<Button>(live, "btnPTZLeft"));
                // Mouse down is expected to start panning left at speed 30, and mouse up to stop
                // at speed 0; see the first two expected lines.
                Ui.Raise(left, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));
                Ui.Raise(left, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));
                // The expected line "Preset Goto 4" shows that index 1 selects the second preset
                // of /preset 3,4.
                Ui.On(() => Ui.Get<ComboBox>(live, "comPreset").SelectedIndex = 1);
                // Leaving 03 Yard for 02 Hall is expected to dispose its PTZ client, which writes
                // the final "released" line.
                Ui.On(() => Ui.Get<TextBox>(live, "txtCamera").Text = "2");
                Assert.True(Ui.Until(() => Ui.Playing(live, "picLive", 0) == "02 Hall"));
                Assert.False(Ui.On(() => Ui.Get<GroupBox>(live, "g").Enabled));
            }
            finally
            {
                Console.SetOut(console);
                Ui.Close(live);
            }

            // RemoveEmptyEntries drops the empty piece after the last newline, so exactly these
            // four lines must appear, in this order.
            Assert.Equal(new[] { "PTZ 03 Yard: Pan PanLeft speed 30", "PTZ 03 Yard: Pan Stop speed 0", "PTZ 03 Yard: Preset Goto 4", "PTZ 03 Yard: released" },
                output.ToString().Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries));
        }

        [Fact]
        public void MouseWheelOverTheVideoZoomsOneStep()
        {
            Live live = Ui.Show<Live>(Ui.Login + "/camera 1");
            try
            {
                Assert.True(Ui.Until(() => Ui.Playing(live, "picLive", 0) == "01 Gate"));
                // The wheel events go to the video controller's own control, the one whose text
                // shows the digital zoom.
                Control video = Ui.On(() => Ui.Tile(live, "picLive", 0).VideoController.Control);

                // A delta of 360 is three standard wheel notches of 120, yet the expected text is
                // zoom 1, so each event counts as one step. The next two events go 1 → 0 → -1, so
                // a zero delta is also expected to step down.
                Ui.Raise(video, "OnMouseWheel", new MouseEventArgs(MouseButtons.None, 0, 5, 5, 360));
                Assert.Contains("digital zoom 1", Ui.On(() => video.Text));
                Ui.Raise(video, "OnMouseWheel", new MouseEventArgs(MouseButtons.None, 0, 5, 5, -120));
                Ui.Raise(video, "OnMouseWheel", new MouseEventArgs(MouseButtons.None, 0, 5, 5, 0));
                Assert.Contains("digital zoom -1", Ui.On(() => video.Text));
            }
            finally
            {
                Ui.Close(live);
            }
        }

        [Fact]
        public void SecondStartWithSingleSwitchesTheRunningWindowsCamera()
        {
            Live live = Ui.Show<Live>(Ui.Login + "/camera 1");
            try
            {
                Assert.True(Ui.Until(() => Ui.Playing(live, "picLive", 0) == "01 Gate"));

                // A second start with /single must exit with code 1 and hand camera 4 to the
                // window already running, which then shows 4 in txtCamera and plays 04 Store.
                Assert.Equal(1, Start("/" + Ui.Login + "/camera 4 /single"));
                Assert.Equal("4", Text(live, "txtCamera"));
                Assert.True(Ui.Until(() => Ui.Playing(live, "picLive", 0) == "04 Store"));
            }
            finally
            {
                Ui.Close(live);
            }
        }

        /// <summary>
        /// Starts DvTelPlayer.exe as the other program would and gives its exit code.
        /// </summary>
        public static int Start(string arguments)
        {
            // The executable path is quoted so that a base directory with spaces stays one
            // argument to mono.
            ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DvTelPlayer.exe") + "\" " + arguments);
            start.UseShellExecute = false;
            using (Process process = Process.Start(start))
            {
                // A second instance that hangs is killed after 20000 ms, so the test cannot stall.
                if (!process.WaitForExit(20000))
                    process.Kill();
                // After Kill, this waits again until the process has really exited, because
                // ExitCode throws while the process is still running.
                process.WaitForExit();
                return process.ExitCode;
            }
        }

        [Fact]
        public void ClosingMinimizesToTheTrayAndMessage1127Restores()
        {
            Live live = Ui.Show<Live>(Ui.Login + "/camera 1");
            try
            {
                Assert.True(Ui.Until(() => Ui.Playing(live, "picLive", 0) == "01 Gate"));

                // Closing must minimize and hide the window instead of disposing it, and the tray
                // icon must become visible.
                Ui.On(() => live.Close());
                Assert.True(Ui.Until(() => live.WindowState == FormWindowState.Minimized && !live.Visible));
                Assert.True(Ui.On(() => Ui.Get<NotifyIcon>(live, "notifyIcon1").Visible));
                Assert.False(live.IsDisposed);

                // The posted Global.WM_RETURN message must bring the hidden window back to Normal
                // and make it visible.
                Live.PostMessage(Ui.On(() => live.Handle), Global.WM_RETURN, IntPtr.Zero, IntPtr.Zero);
                Assert.True(Ui.Until(() => live.WindowState == FormWindowState.Normal && live.Visible));
            }
            finally
            {
                Ui.Close(live);
            }
        }
    }
}
