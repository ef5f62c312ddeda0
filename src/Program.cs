/*
 * Starts the viewer by parsing command-line parameters into Global.param, validating camera and
 * user, and storing the camera number in the registry. In single mode, if a window titled
 * DVTelViewer already exists, the request is handed to it through a parameter file and a window
 * message, and this process exits when that window returns nonzero. Otherwise the SDK is
 * initialized and a Live or Playback form runs in a loop that repeats while the SWITCH registry
 * value reads 1 after the form closes.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Linq;
using System.IO;
using System.Diagnostics;
using Utility.ModifyRegistry;


namespace DvTelPlayer
{
    static class Program
    {
        private const int WM_SYSCOMMAND = 0x112;
        private const int SC_MINIMIZE = 0xF020;

        /// <summary>
        /// WinApi FindWindows
        /// </summary>
        [DllImport("User32.dll")]
        private static extern IntPtr FindWindow(string  lpClassName,string lpWindowName);

        [DllImport("User32.dll")]
        private static extern int  SendMessage(int hWnd,int  Msg,int wParam,int  lParam);

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            try
            {
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);

                // Global.param is filled here and every check below reads it, so this call must
                // come first.
                Global.ParseCommandLine("console");

                // Logged before validation, so a rejected start still records the values it was
                // given.
                Logger.Log("Application Start: camera=" + Global.param["camera"] + ", mode=" + Global.param["mode"] + ", user=" + Global.param["user"]);

                // A null camera entry counts as invalid; the catch below shows the message and
                // exits with -1.
                if (Global.param["camera"] == null)
                {
                    throw new Exception("You inputted an invalid camera number,please input the number in [1,16]!");
                }

                // Only an empty user is rejected here; an empty password is allowed.
                if (string.IsNullOrEmpty((string)Global.param["user"]))
                {
                    throw new Exception("Invalid username or password!");
                }

                ModifyRegistry registry = new ModifyRegistry();
                registry.SubKey = "SOFTWARE\\DDS\\DVTelViewer";
                // Written before any hand-off or early exit, so the value is stored even when
                // another window takes the request.
                registry.Write("Camera", Global.param["camera"]);

                //限制一个DvTelPlayer进程in single模式，跨进程查找single app窗体句柄.
                if ((bool)Global.param["single"])
                {
                  // Passing a null class name matches any top-level window with this exact title.
                  IntPtr frmHandle = FindWindow(null, "DVTelViewer");
                   if (frmHandle != IntPtr.Zero)
                    {
                        string paramFile = @"c:\param.dat";

                        if (File.Exists(paramFile))
                        {
                            File.Delete(paramFile);
                        }

                        // The file is replaced before the message is sent, so it already holds the
                        // new command line when the other window handles the message.
                        File.WriteAllText(paramFile, Global.commandline);

                        //mode:0-Live 1-Playback.
                        int mode;
                        // Any mode value other than "livemode" is treated as playback.
                        if (Global.param["mode"].ToString() == "livemode")
                        {
                            mode = Global.VIEWER_MODE_LIVE;
                        }
                        else
                        {
                            mode = Global.VIEWER_MODE_PLAYBACK;
                        }

                        // SendMessage blocks until the target window has processed the message;
                        // the mode travels in lParam and wParam is always 0.
                        int result = SendMessage((int)frmHandle, Global.WM_CAMERA, 0, mode);

                        // On a zero result, control falls through and this process opens its own
                        // viewer.
                        if (result != 0)
                        {
                            System.Environment.Exit(1);
                            return;
                        }
                    }
                }

                bool isMin = (bool)Global.param["mini"];

                //This Sdk init command line is for contrl authenticate from vsis server to the other servers
                LoginManager.InitDVTelSDK();

                bool bSwitch;
                do
                {
                    //play in same process when single process attribute selected.
                    registry.SubKey = "SOFTWARE\\DDS\\DVTelViewer";
                    // Reset before each run, so the loop repeats only if SWITCH is set to 1 while
                    // the form is open.
                    registry.Write("SWITCH", "0");
                    if (Global.param["mode"].ToString() == "livemode")
                    {
                        Application.Run(new Live() { Minimized = isMin });
                    }
                    else
                    {
                        // goto and until are checked only in playback mode, and again on every
                        // pass of the loop.
                        if (Global.param["goto"] == null)
                        {
                            throw new Exception("You inputted an invalid goto time,please input the time in the format of 'yyyy-MM-dd-HH-mm-ss'!");
                        }
                        if (Global.param["until"] == null)
                        {
                            throw new Exception("You inputted an invalid until time,please input the time in the format of 'yyyy-MM-dd-HH-mm-ss'!");
                        }
                        Application.Run(new Playback());

                    }

                    registry.SubKey = "SOFTWARE\\DDS\\DVTelViewer";
                    // Only a stored value of exactly 1 starts another pass.
                    bSwitch = Convert.ToInt16(registry.Read("SWITCH")) == 1;

                } while (bSwitch);

                // A normal end also exits with code 1, the same code as the hand-off path.
                System.Environment.Exit(1);
            }
            catch (Exception e)
            {
                // Every exception from the startup path ends here: message box, log entry, exit
                // code -1.
                MessageBox.Show(e.Message);
                Logger.Log(e);
                Environment.Exit(-1);
            }
            
        }

        /// <summary>
        /// Shows how many DvTelPlayer processes exist, then kills every other one whose executable
        /// path matches this process's path; same-named processes started from another path are
        /// left running.
        /// </summary>
        public static void KillPreviousProcess()
        {
            Process currentProcess = Process.GetCurrentProcess();

            Process[] processes = Process.GetProcessesByName("DvTelPlayer");

            MessageBox.Show(processes.Count().ToString());

            foreach (Process process in processes)
            {
                if (process.Id != currentProcess.Id)
                {
                    if (process.MainModule.FileName == currentProcess.MainModule.FileName)
                    {
                        MessageBox.Show("Kill " + process.MainModule.FileName);
                        process.Kill();
                    }
                }
            }

        }
    }
}
