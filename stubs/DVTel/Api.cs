// Stand-in for the DVTel SDK (see README.md): the directory server, its cameras and recorders
// are read from the plain-text directory file named by the environment variable DVTEL_DIRECTORY.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using DVTel.API.Common;
using DVTel.API.Entities.Physical;
using DVTel.API.Entities.SystemObjects;

namespace DVTel.Common.AssemblyLoader
{
    public static class DVTelInit
    {
        internal static bool Initialized;

        public static void InitApplication()
        {
            Initialized = true;
        }
    }
}

namespace DVTel.API.Common
{
    public interface IDVTelException
    {
        string UserMessage { get; }
    }

    public class DVTelException : Exception, IDVTelException
    {
        public DVTelException(string userMessage) : base(userMessage)
        {
        }

        public string UserMessage { get { return Message; } }
    }
}

namespace DVTel.API
{
    public delegate void DvtelSystemWasLoggedInHandler(IDvtelSystemId dvtelSystem);
    public delegate void DvtelSystemWasLoggedOutHandler(IDvtelSystemId dvtelSystem);
    public delegate void AllEntitiesCachedHandler(IDvtelSystemId sender, Exception exception, ref bool shouldRetry);
    public delegate void SingleNotificationCallbackHandler(IDvtelSystemId sender, IConfigurationEntity entity, IEventsApiArgs args);

    [Flags]
    public enum NotificationSubscriptionFlags
    {
        CONNECT_OR_CREATE = 1,
        CONCURRENT = 2,
        FULL_SET_RESPONSE = 4,
        StatusEvent = 8,
        OnlyOnChange = 16
    }

    public interface IEventsApiArgs
    {
    }

    public interface IReadonlyEntitiesCollection<T>
    {
        int Count { get; }
        T this[int index] { get; }
        IList<T> Values { get; }
    }

    public class EntitiesCollection<T> : IReadonlyEntitiesCollection<T>
    {
        private readonly List<T> m_values;

        public EntitiesCollection(IEnumerable<T> values)
        {
            m_values = new List<T>(values);
        }

        public int Count { get { return m_values.Count; } }
        public T this[int index] { get { return m_values[index]; } }
        public IList<T> Values { get { return m_values.AsReadOnly(); } }
    }

    public interface IDvtelSystemId
    {
        IAdministrationAPI AdministrationAPI { get; }
        T GetAPI<T>();
    }

    public interface IAdministrationAPI
    {
        void AddCachedEntityType(Type type, IEntityFilterEntity filter);
        void CacheAllTrees(AllEntitiesCachedHandler callback);
        IReadonlyEntitiesCollection<IConfigurationEntity> GetCachedEntitiesOfType(Type type, IEntityFilterEntity filter);
        T CreateEntity<T>();
        object CreateEntity(Type type);
    }

    public interface IEventsAPI
    {
        void SubscribeEx(ICommonEventsFilterEntity filter, NotificationSubscriptionFlags flags, SingleNotificationCallbackHandler callback);
    }

    public interface IDeviceAPI
    {
        IPTZClient AcquirePTZControl(IVideoInSceneEntity scene);
    }

    public interface IPlayerAPI
    {
        IStreamController CreateController(IDisplayableEntity entity);
    }

    public class LoginCacheRequest
    {
        public LoginCacheRequest(bool useCache)
        {
        }
    }

    public class DvtelSystemsManagerProvider
    {
        public static readonly DvtelSystemsManagerProvider Instance = new DvtelSystemsManagerProvider();

        public readonly DvtelSystemsManager DvtelSystemsManager = new DvtelSystemsManager();
    }

    /// <summary>
    /// Logs in against the directory file: its "directory" line names the one directory server,
    /// its "user" lines the accounts and its "camera" lines the video-in scenes in order.
    /// </summary>
    public class DvtelSystemsManager
    {
        private readonly List<DvtelSystem> m_systems = new List<DvtelSystem>();

        public event DvtelSystemWasLoggedInHandler DvtelSystemWasLoggedIn;
        public event DvtelSystemWasLoggedOutHandler DvtelSystemWasLoggedOut;

        public bool IsDvtelSystemLoggedIn(string directory, string user, string password)
        {
            lock (m_systems)
                return m_systems.Exists(s => s.Matches(directory, user, password));
        }

        public void Login(string directory, string user, string password, LoginCacheRequest request)
        {
            if (!DVTel.Common.AssemblyLoader.DVTelInit.Initialized)
                throw new DVTelException("The DVTel SDK is not initialized.");

            string path = Environment.GetEnvironmentVariable("DVTEL_DIRECTORY");
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
                throw new DVTelException("No directory file: DVTEL_DIRECTORY names none.");

            string host = null;
            Dictionary<string, string> users = new Dictionary<string, string>();
            List<IConfigurationEntity> cameras = new List<IConfigurationEntity>();
            IConfigurationEntity logger = null;
            foreach (string line in File.ReadAllLines(path))
            {
                string[] parts = line.Trim().Split(new char[] { ' ' }, 3);
                if (parts[0] == "directory")
                {
                    host = parts[1];
                    logger = new ConfigurationEntity("Archiver of " + host);
                }
                else if (parts[0] == "user")
                    users[parts[1]] = parts.Length > 2 ? parts[2] : "";
                else if (parts[0] == "camera")
                    cameras.Add(new VideoInSceneEntity(parts[2], parts[1], logger));
            }

            if (host == null || !string.Equals(host, directory, StringComparison.OrdinalIgnoreCase))
                throw new DVTelException("Unknown directory: " + directory);

            string known;
            if (user == null || !users.TryGetValue(user, out known) || known != (password ?? ""))
                throw new DVTelException("Wrong user name or password.");

            DvtelSystem system = new DvtelSystem(host, user, known, cameras);
            lock (m_systems)
                m_systems.Add(system);

            if (DvtelSystemWasLoggedIn != null)
                DvtelSystemWasLoggedIn(system);
        }

        public void Logout(IDvtelSystemId system)
        {
            lock (m_systems)
                m_systems.Remove((DvtelSystem)system);

            if (DvtelSystemWasLoggedOut != null)
                DvtelSystemWasLoggedOut(system);
        }

        public void Shutdown()
        {
            DvtelSystem[] systems;
            lock (m_systems)
                systems = m_systems.ToArray();

            foreach (DvtelSystem system in systems)
                Logout(system);
        }
    }

    /// <summary>
    /// One logged-in directory; it serves every API itself.
    /// </summary>
    public class DvtelSystem : IDvtelSystemId, IAdministrationAPI, IEventsAPI, IDeviceAPI, IPlayerAPI
    {
        private readonly string m_directory;
        private readonly string m_user;
        private readonly string m_password;
        private readonly List<IConfigurationEntity> m_cameras;
        private readonly List<Type> m_typesToCache = new List<Type>();
        private readonly List<Type> m_cachedTypes = new List<Type>();
        private readonly List<SingleNotificationCallbackHandler> m_subscribers = new List<SingleNotificationCallbackHandler>();

        public DvtelSystem(string directory, string user, string password, List<IConfigurationEntity> cameras)
        {
            m_directory = directory;
            m_user = user;
            m_password = password;
            m_cameras = cameras;
        }

        internal bool Matches(string directory, string user, string password)
        {
            return string.Equals(m_directory, directory, StringComparison.OrdinalIgnoreCase) && m_user == user && m_password == (password ?? "");
        }

        public IAdministrationAPI AdministrationAPI { get { return this; } }

        public T GetAPI<T>()
        {
            return (T)(object)this;
        }

        public void AddCachedEntityType(Type type, IEntityFilterEntity filter)
        {
            lock (m_cachedTypes)
                m_typesToCache.Add(type);
        }

        /// <summary>
        /// Calls back on another thread once the added types are cached.
        /// </summary>
        public void CacheAllTrees(AllEntitiesCachedHandler callback)
        {
            ThreadPool.QueueUserWorkItem(delegate
            {
                lock (m_cachedTypes)
                    m_cachedTypes.AddRange(m_typesToCache);

                bool shouldRetry = false;
                callback(this, null, ref shouldRetry);
            });
        }

        /// <summary>
        /// Gives the cameras, in the directory's order, once a type that holds them is cached.
        /// </summary>
        public IReadonlyEntitiesCollection<IConfigurationEntity> GetCachedEntitiesOfType(Type type, IEntityFilterEntity filter)
        {
            List<IConfigurationEntity> found = new List<IConfigurationEntity>();
            lock (m_cachedTypes)
            {
                if (m_cachedTypes.Exists(t => t.IsAssignableFrom(type)))
                    found = m_cameras.FindAll(c => type.IsInstanceOfType(c));
            }
            return new EntitiesCollection<IConfigurationEntity>(found);
        }

        public T CreateEntity<T>()
        {
            return (T)CreateEntity(typeof(T));
        }

        public object CreateEntity(Type type)
        {
            if (type == typeof(ICommonEventsFilterEntity))
                return new CommonEventsFilterEntity();
            if (type == typeof(IArchivedClipEntity))
                return new ArchivedClipEntity();
            if (type == typeof(ILoggerScenePairEntity))
                return new LoggerScenePairEntity();
            throw new DVTelException("Cannot create an entity of type " + type.Name);
        }

        /// <summary>
        /// FULL_SET_RESPONSE answers at once with the status of every camera.
        /// </summary>
        public void SubscribeEx(ICommonEventsFilterEntity filter, NotificationSubscriptionFlags flags, SingleNotificationCallbackHandler callback)
        {
            lock (m_subscribers)
                m_subscribers.Add(callback);

            if ((flags & NotificationSubscriptionFlags.FULL_SET_RESPONSE) != 0)
            {
                foreach (VideoInSceneEntity camera in m_cameras)
                    callback(this, new EntityStatusEventEntity(camera), null);
            }
        }

        /// <summary>
        /// Tells every subscriber, on the calling thread, that the camera is streaming.
        /// </summary>
        internal void RaiseStreaming(VideoInSceneEntity camera)
        {
            camera.Status = "streaming";
            SingleNotificationCallbackHandler[] subscribers;
            lock (m_subscribers)
                subscribers = m_subscribers.ToArray();

            foreach (SingleNotificationCallbackHandler subscriber in subscribers)
                subscriber(this, new EntityStatusEventEntity(camera), null);
        }

        public IPTZClient AcquirePTZControl(IVideoInSceneEntity scene)
        {
            return scene.IsPtzEnabled ? new PTZClient(scene) : null;
        }

        public IStreamController CreateController(IDisplayableEntity entity)
        {
            if (entity is IArchivedClipEntity)
                return new ArchiveController(this, (IArchivedClipEntity)entity);
            return new VideoController(this, (VideoInSceneEntity)entity);
        }
    }
}
