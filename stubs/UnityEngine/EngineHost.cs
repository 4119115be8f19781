// The engine stand-in's own entry for the host program (the part Unity's player does): levels, frames, keys, axes, prefabs, webcams.
using System;
using System.Linq;

namespace UnityEngine
{
    public static class EngineHost
    {
        public static float frameTime = 0.02f;

        public static void RegisterLevel(string name, Action build) => Scene.levels[name] = build;

        // fresh: also destroys what DontDestroyOnLoad kept, and clears PlayerPrefs, input, time scale and screen.
        public static void LoadLevel(string name, bool fresh = false)
        {
            if (fresh)
            {
                Input.axes.Clear();
                Time.timeScale = 1;
                Screen.SetResolution(1280, 720, false);
            }
            Scene.Load(name, fresh);
        }

        public static void Frames(int count = 1)
        {
            for (int i = 0; i < count; i++)
                Scene.Frame(frameTime);
        }

        public static void PressKey(KeyCode key) => Input.pressed.Add(key);

        public static void HoldAxis(string axisName, float value) => Input.axes[axisName] = value;

        // Takes an object out of the level: an asset that Instantiate copies, with no messages of its own.
        public static GameObject Prefab(GameObject prefab)
        {
            prefab.inScene = false;
            Scene.objects.Remove(prefab);
            foreach (var child in prefab.transform.children)
                Prefab(child.gameObject);
            return prefab;
        }

        public static void WebCams(params string[] names) =>
            WebCamTexture.devices = names.Select(n => new WebCamDevice { name = n }).ToArray();
    }
}
