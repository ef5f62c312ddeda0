// Stand-in for the DVTel SDK (see README.md): the entities of the directory file.
using System;
using System.Collections.Generic;
using DVTel.API;

namespace DVTel.API.Entities.SystemObjects
{
    public interface IConfigurationEntity
    {
        string Name { get; }
        string SafeName { get; }
        Guid Id { get; }
    }

    public interface IDisplayableEntity : IConfigurationEntity
    {
    }

    public interface IPtzPresetEntity : IConfigurationEntity
    {
        int PtzNumber { get; }
    }

    public interface IPtzMotorEntity
    {
        IReadonlyEntitiesCollection<IPtzPresetEntity> PtzPresets { get; }
    }

    public interface IVideoInSceneEntity : IDisplayableEntity
    {
        bool IsPtzEnabled { get; }
        IPtzMotorEntity PTZMotor { get; }
        IConfigurationEntity Logger { get; }
    }

    public interface IDvtelEventEntity : IConfigurationEntity
    {
        string Caption { get; }
    }

    public interface IEntityStatusEventEntity : IDvtelEventEntity
    {
    }

    public interface IEntityFilterEntity : IConfigurationEntity
    {
    }

    public interface ICommonEventsFilterEntity : IEntityFilterEntity
    {
        void InitializeAsNew(Guid id);
        Type FiringType { get; set; }
        Type EntityType { get; set; }
    }

    public interface ILoggerScenePairEntity : IConfigurationEntity
    {
        IConfigurationEntity Logger { get; set; }
        IVideoInSceneEntity Scene { get; set; }
    }

    public interface IArchivedClipEntity : IDisplayableEntity
    {
        ILoggerScenePairEntity ArchivingLoggerScene { get; set; }
        DateTime StartTime { get; set; }
        DateTime EndTime { get; set; }
    }

    public class ConfigurationEntity : IConfigurationEntity
    {
        public ConfigurationEntity(string name)
        {
            Name = name;
            Id = Guid.NewGuid();
        }

        public string Name { get; protected set; }
        public string SafeName { get { return Name ?? ""; } }
        public Guid Id { get; protected set; }
    }

    public class PtzPresetEntity : ConfigurationEntity, IPtzPresetEntity
    {
        public PtzPresetEntity(int number) : base("Preset " + number)
        {
            PtzNumber = number;
        }

        public int PtzNumber { get; private set; }
    }

    /// <summary>
    /// A camera line's kind is "fixed", "offline" (its stream never starts), or "ptz" with its
    /// preset numbers after a colon, as in "ptz:1,2,3".
    /// </summary>
    public class VideoInSceneEntity : ConfigurationEntity, IVideoInSceneEntity, IPtzMotorEntity
    {
        public VideoInSceneEntity(string name, string kind, IConfigurationEntity logger) : base(name)
        {
            Logger = logger;
            Status = "idle";
            IsPtzEnabled = kind.StartsWith("ptz");
            Offline = kind == "offline";
            List<IPtzPresetEntity> presets = new List<IPtzPresetEntity>();
            int colon = kind.IndexOf(':');
            if (IsPtzEnabled && colon > 0)
            {
                foreach (string number in kind.Substring(colon + 1).Split(','))
                    presets.Add(new PtzPresetEntity(int.Parse(number)));
            }
            PtzPresets = new EntitiesCollection<IPtzPresetEntity>(presets);
        }

        public bool IsPtzEnabled { get; private set; }
        public IPtzMotorEntity PTZMotor { get { return this; } }
        public IReadonlyEntitiesCollection<IPtzPresetEntity> PtzPresets { get; private set; }
        public IConfigurationEntity Logger { get; private set; }
        internal string Status { get; set; }
        internal bool Offline { get; private set; }
    }

    public class EntityStatusEventEntity : ConfigurationEntity, IEntityStatusEventEntity
    {
        public EntityStatusEventEntity(VideoInSceneEntity camera) : base(camera.Name)
        {
            Caption = camera.Name + ": " + camera.Status;
        }

        public string Caption { get; private set; }
    }

    public class CommonEventsFilterEntity : ConfigurationEntity, ICommonEventsFilterEntity
    {
        public CommonEventsFilterEntity() : base("Events filter")
        {
        }

        public void InitializeAsNew(Guid id)
        {
            Id = id;
        }

        public Type FiringType { get; set; }
        public Type EntityType { get; set; }
    }

    public class LoggerScenePairEntity : ConfigurationEntity, ILoggerScenePairEntity
    {
        public LoggerScenePairEntity() : base("Logger scene pair")
        {
        }

        public IConfigurationEntity Logger { get; set; }
        public IVideoInSceneEntity Scene { get; set; }
    }

    public class ArchivedClipEntity : ConfigurationEntity, IArchivedClipEntity
    {
        public ArchivedClipEntity() : base("Archived clip")
        {
        }

        public ILoggerScenePairEntity ArchivingLoggerScene { get; set; }
        public DateTime StartTime { get; set; }
        public DateTime EndTime { get; set; }
    }
}
