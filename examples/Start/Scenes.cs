using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Start
{
    /// <summary>Marks a static method that builds the objects of the named scene.</summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class SceneAttribute : Attribute
    {
        public readonly string Name;

        public SceneAttribute(string name)
        {
            Name = name;
        }
    }

    /// <summary>
    /// The scenes' objects, as the scene files would hold them; each scene is built under an
    /// inactive root, wired, then woken.
    /// </summary>
    public static partial class Scenes
    {
        private static readonly Dictionary<string, MethodInfo> builders = typeof(Scenes)
            .GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)
            .Where(m => m.GetCustomAttribute<SceneAttribute>() != null)
            .ToDictionary(m => m.GetCustomAttribute<SceneAttribute>().Name);

        /// <summary>Builds the named scene's objects; says whether the scene has any.</summary>
        public static bool Build(string sceneName)
        {
            if (!builders.TryGetValue(sceneName, out var builder)) return BuildScreen(sceneName);
            builder.Invoke(null, null);
            return true;
        }

        /// <summary>Starts a scene's root, inactive until Wake.</summary>
        public static GameObject Root(string name)
        {
            var root = new GameObject(name);
            root.SetActive(false);
            return root;
        }

        public static GameObject Wake(GameObject root)
        {
            root.SetActive(true);
            return root;
        }
    }
}
