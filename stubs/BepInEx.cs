// Stand-in for BepInEx: plug-in attributes, settings, paths and the chainloader that loads plug-ins.
using System;
using System.Collections.Generic;
using System.Reflection;
using BepInEx.Configuration;
using UnityEngine;

namespace BepInEx
{
    [AttributeUsage(AttributeTargets.Class)]
    public class BepInPlugin : Attribute
    {
        public readonly string GUID, Name, Version;

        public BepInPlugin(string guid, string name, string version)
        {
            GUID = guid;
            Name = name;
            Version = version;
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class BepInDependency : Attribute
    {
        public readonly string DependencyGUID;
        public readonly DependencyFlags Flags;

        public BepInDependency(string dependencyGUID, DependencyFlags flags = DependencyFlags.HardDependency)
        {
            DependencyGUID = dependencyGUID;
            Flags = flags;
        }

        public enum DependencyFlags
        {
            HardDependency = 1,
            SoftDependency = 2
        }
    }

    public class BaseUnityPlugin : MonoBehaviour
    {
        public ConfigFile Config { get; } = new ConfigFile();
    }

    public class PluginInfo
    {
    }

    public static class Paths
    {
        public static string BepInExRootPath;
    }
}

namespace BepInEx.Configuration
{
    public class ConfigFile
    {
        /// <summary>
        /// In this stub, Bind ignores the section, key and description and reads no file, so every
        /// call returns a new entry holding the default. BepInEx loads the saved value from the
        /// plug-in's .cfg file and returns the existing entry for a repeated key.
        /// </summary>
        public ConfigEntry<T> Bind<T>(string section, string key, T defaultValue, string description) =>
            new ConfigEntry<T> { Value = defaultValue };
    }

    public class ConfigEntry<T>
    {
        public T Value;
    }
}

namespace BepInEx.Bootstrap
{
    public static class Chainloader
    {
        public static readonly Dictionary<string, PluginInfo> PluginInfos = new Dictionary<string, PluginInfo>();

        // As BepInEx does: the plug-in's PluginInfos entry, then a GameObject with the plug-in added, which runs its Awake.
        public static BaseUnityPlugin Load(Type type)
        {
            BepInPlugin metadata = type.GetCustomAttribute<BepInPlugin>();
            PluginInfos[metadata.GUID] = new PluginInfo();
            return (BaseUnityPlugin)new GameObject(metadata.Name).AddComponent(type);
        }
    }
}
