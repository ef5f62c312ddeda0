using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DvTelPlayer.Tests
{
    /// <summary>
    /// Runs the forms on one thread with its own message loop, as Program does, against a
    /// directory file that the tests write.
    /// </summary>
    static class Ui
    {
        public const string Login = "ip 127.0.0.1 /user admin /password secret ";
        public static readonly string[] Cameras = { "01 Gate", "02 Hall", "03 Yard", "04 Store", "05 Roof", "06 Dark", "07 Dock" };
        private static readonly Control ms_invoker;

        static Ui()
        {
            string directory = Path.Combine(Path.GetTempPath(), "dvtel-tests-directory.txt");
            File.WriteAllText(directory, "directory 127.0.0.1\nuser admin secret\nuser viewer 1234\ncamera ptz:1,2 01 Gate\ncamera fixed 02 Hall\n"
                + "camera ptz:3,4 03 Yard\ncamera fixed 04 Store\ncamera fixed 05 Roof\ncamera offline 06 Dark\ncamera fixed 07 Dock\n");
            Environment.SetEnvironmentVariable("DVTEL_DIRECTORY", directory);
            Directory.CreateDirectory("c:");
            LoginManager.InitDVTelSDK();

            ManualResetEvent ready = new ManualResetEvent(false);
            Control invoker = null;
            Thread thread = new Thread(() =>
            {
                invoker = new Control();
                invoker.CreateControl();
                ready.Set();
                Application.Run();
            });
            thread.IsBackground = true;
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            ready.WaitOne();
            ms_invoker = invoker;
        }

        /// <summary>
        /// Fills Global.param as the program does from a command line (here through c:\param.dat).
        /// </summary>
        public static void Args(string commandline)
        {
            Global.param = new Hashtable();
            File.WriteAllText("c:\\param.dat", commandline);
            Global.ParseCommandLine("message");
        }

        public static T On<T>(Func<T> work)
        {
            return (T)ms_invoker.Invoke(work);
        }

        public static void On(Action work)
        {
            ms_invoker.Invoke(work);
        }

        public static bool Until(Func<bool> done, int seconds = 20)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (!On(done))
            {
                if (DateTime.Now > end)
                    return false;
                Thread.Sleep(100);
            }
            return true;
        }

        /// <summary>
        /// Starts the work, if any, without waiting for it, then waits for a message box, closes it
        /// and waits for the work to end. Gives false when none shows.
        /// </summary>
        public static bool Dismiss(Action work = null)
        {
            IAsyncResult done = work == null ? null : ms_invoker.BeginInvoke(work);
            if (!Until(() => Boxes().Length > 0))
                return false;
            On(() => Boxes()[0].Close());
            if (done != null)
                ms_invoker.EndInvoke(done);
            return true;
        }

        private static Form[] Boxes()
        {
            return Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToArray();
        }

        public static T Show<T>(string commandline) where T : Form, new()
        {
            Args(commandline);
            return On(() => { T form = new T(); form.Show(); return form; });
        }

        /// <summary>
        /// Ends the window and its login, as the end of the program's process does, so the next
        /// window's login does not carry the closed one's event subscriptions. A message box left
        /// open by a failed test is closed first.
        /// </summary>
        public static void Close(Form form)
        {
            On(() => Array.ForEach(Boxes(), box => box.Close()));
            On(() => form.Dispose());
            LoginManager.Instance.Logoff();
        }

        public static T Get<T>(object owner, string field)
        {
            return (T)owner.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        /// <summary>
        /// Raises an input event through the control, as a user's action would.
        /// </summary>
        public static void Raise(Control control, string method, EventArgs args)
        {
            On(() => typeof(Control).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { args }));
        }

        public static TilePanel Tile(Form form, string panel, int index)
        {
            return On(() => (TilePanel)Get<Panel>(form, panel).Controls[index]);
        }

        /// <summary>
        /// The name of the camera that a tile plays, or null while it plays none.
        /// </summary>
        public static string Playing(Form form, string panel, int index)
        {
            return On(() =>
            {
                Control.ControlCollection tiles = Get<Panel>(form, panel).Controls;
                if (tiles.Count <= index)
                    return null;
                TilePanel tile = (TilePanel)tiles[index];
                return tile.VideoController == null || tile.VideoController.Control.Parent != tile ? null : tile.VideoController.Scene.Name;
            });
        }
    }
}
