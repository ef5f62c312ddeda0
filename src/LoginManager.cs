/*
 * Wraps the DVTel systems manager in a lazily created singleton that logs in to a directory server
 * and reports results through the LoggedIn and LoggedOut events. Callers run InitDVTelSDK once and
 * then Instance.Login. Success arrives through the manager's logged-in event, which stores the
 * system id that Logoff later uses. A failure raises LoggedIn with a null directory and the
 * exception. Shutdown acts only after initialization with isPartOfSampleBrowser false.
 */
using System;
using System.Collections.Generic;
using DVTel.API;
using DVTel.Common.AssemblyLoader;

namespace DvTelPlayer
{
    /// <summary>
    /// On success the directory is set and the exception is null. On failure the directory is null
    /// and the exception is set.
    /// </summary>
    public delegate void LoggedInHandler(string stLoggedInDirectory, Exception exFailure);
    public delegate void LoggedOutHandler(IDvtelSystemId loggedOutDvtelSystemId);
    public delegate void loginDelegate(string hostname, string user, string password);

    public class LoginManager
    {
        #region Events

        public event LoggedInHandler LoggedIn;
        public event LoggedOutHandler LoggedOut;

        #endregion

        #region Private Data Members

        static LoginManager ms_LoginManager = null;
        static object ms_Monitor = new object();

        private IDvtelSystemId m_DvtelSystem = null;

        protected string m_stDirectoryServer;
        protected string m_stUsername;
        protected string m_stPassword;

        /// <summary>
        /// Null means the SDK has not been initialized. Otherwise it holds the flag from the first
        /// InitDVTelSDK call, which Shutdown checks.
        /// </summary>
        static bool? ms_isPartOfSampleBrowser = null;

        #endregion

        #region Public Properties

        public IDvtelSystemId DvtelSystem { get { return m_DvtelSystem; } }

        #endregion

        #region Constructor/Destructor/Singleton methods

        protected LoginManager()
        {
            // Subscribed once for the instance's lifetime, so every logout reported by the manager
            // reaches LoggedOut.
            DvtelSystemsManagerProvider.Instance.DvtelSystemsManager.DvtelSystemWasLoggedOut += new DvtelSystemWasLoggedOutHandler(OnDvtelSystemWasLoggedOut);
        }

        public static LoginManager Instance
        {
            get
            {
                // The lock ensures that concurrent first accesses create only one instance.
                lock (ms_Monitor)
                    if (ms_LoginManager == null)
                        ms_LoginManager = new LoginManager();

                return ms_LoginManager;
            }
        }

        #endregion

        public static void InitDVTelSDK()
        {
            InitDVTelSDK(false);
        }

        public static void InitDVTelSDK(bool isPartOfSampleBrowser)
        {
            // Only the first call initializes. Later calls are ignored whatever flag they pass.
            if (!ms_isPartOfSampleBrowser.HasValue)
            {
                DVTelInit.InitApplication();
                ms_isPartOfSampleBrowser = isPartOfSampleBrowser;
            }
        }

        #region Private Methods

        public void Login(string stDirectory, string stUsername, string stPassword)
        {
            try
            {
                // When the manager already has this login, LoggedIn fires at once with the stored
                // directory. That value is null if this instance has not run a login itself.
                // m_DvtelSystem is not updated on this path.
                if (DvtelSystemsManagerProvider.Instance.DvtelSystemsManager.IsDvtelSystemLoggedIn(stDirectory, stUsername, stPassword))
                {        
                    if (LoggedIn != null)
                        LoggedIn(m_stDirectoryServer, null);
                }
                else
                {
                    m_stDirectoryServer = stDirectory;
                    m_stUsername = stUsername;
                    m_stPassword = stPassword;

                    // Subscribed before Login starts so a completion raised during the call is not
                    // missed. A subscription left by a failed attempt is dropped first.
                    DvtelSystemsManagerProvider.Instance.DvtelSystemsManager.DvtelSystemWasLoggedIn -= new DvtelSystemWasLoggedInHandler(OnDvtelSystemWasLoggedIn);
                    DvtelSystemsManagerProvider.Instance.DvtelSystemsManager.DvtelSystemWasLoggedIn += new DvtelSystemWasLoggedInHandler(OnDvtelSystemWasLoggedIn);
                    DvtelSystemsManagerProvider.Instance.DvtelSystemsManager.Login(
                            stDirectory,
                            stUsername,
                            stPassword,
                            new LoginCacheRequest(false));
                }
            }
            catch (Exception exc)
            {
                // The error is printed to the console, then LoggedIn reports it synchronously.
                if (exc is DVTel.API.Common.IDVTelException)
                    System.Console.WriteLine(((DVTel.API.Common.IDVTelException)exc).UserMessage);
                else
                    System.Console.WriteLine(string.Format("Login to Directory has failed! {0}", exc.Message));
                
                if (LoggedIn != null)
                    LoggedIn(null, exc);
            }
        }

        public void Logoff()
        {
            // Does nothing until a completed login has set m_DvtelSystem.
            if (m_DvtelSystem != null)
                DvtelSystemsManagerProvider.Instance.DvtelSystemsManager.Logout(m_DvtelSystem);
        }

        /// <summary>
        /// Release local resources and shut down DVTelSystemsManager 
        /// </summary>
        public void Shutdown()
        {
            // True only when InitDVTelSDK has run with isPartOfSampleBrowser false.
            if (!ms_isPartOfSampleBrowser.GetValueOrDefault() && ms_isPartOfSampleBrowser.HasValue)
            {
                DvtelSystemsManagerProvider.Instance.DvtelSystemsManager.Shutdown();
            }
        }

        private void OnDvtelSystemWasLoggedOut(IDvtelSystemId dvtelSystem)
        {
            if (LoggedOut != null)
                LoggedOut(dvtelSystem);
        }

        private void OnDvtelSystemWasLoggedIn(IDvtelSystemId dvtelSystem)
        {
            // The handler removes itself, so each Login call yields one completion callback.
            DvtelSystemsManagerProvider.Instance.DvtelSystemsManager.DvtelSystemWasLoggedIn -= new DvtelSystemWasLoggedInHandler(OnDvtelSystemWasLoggedIn);
            this.m_DvtelSystem = dvtelSystem;

            if (LoggedIn != null)
                LoggedIn(m_stDirectoryServer, null);
        }

        #endregion
    }
}
