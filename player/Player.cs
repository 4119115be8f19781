// The start: does the part of Unity's player. Registers the levels, loads Menu, and runs typed commands, a frame after each.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Player
{
    /// <summary>
    /// Levels must be registered before the first LoadLevel. The webcam device names are given
    /// before Menu, whose camera view shows one.
    /// </summary>
    public static void Main()
    {
        Levels.Register();
        EngineHost.WebCams("Back", "Front");
        EngineHost.LoadLevel("Menu");
        Console.WriteLine("Menu loaded. Commands: frames N | call OBJECT METHOD [ARG] | click OBJECT | press OBJECT | release OBJECT"
            + " | key KEY | hold AXIS VALUE | trigger OBJECT OTHER [Stay|Exit] | show | quit");
        string line;
        // Input ends at end of stream, or at "quit" after trimming. The match is case-sensitive.
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
            Run(line);
    }

    public static void Run(string line)
    {
        // Words are split on single spaces and empty words are dropped, so runs of spaces are
        // harmless.
        var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0)
            return;
        try
        {
            // Every command that does not throw advances the game by one frame, an unknown command
            // included. Only "frames N" advances N frames.
            int frames = 1;
            switch (w[0])
            {
                case "frames":
                    frames = int.Parse(w[1]);
                    break;
                case "call":
                    // The key is the object name plus the method name. GameObject.Find finds only
                    // active objects, so a cover counts only while it is showing; for example,
                    // "call Select Load" prints "refused: ShopLockScreen covers it".
                    var cover = Levels.coveredBy.GetValueOrDefault(w[1] + " " + w[2], new string[0]).FirstOrDefault(s => GameObject.Find(s));
                    if (cover != null)
                        Console.WriteLine("refused: " + cover + " covers it");
                    else
                        Find(w[1])?.SendMessage(w[2], w.Length > 3 ? Value(w[3]) : null);
                    break;
                case "click":
                    Find(w[1])?.SendMessage("OnClick");
                    break;
                case "press":
                case "release":
                    // Press sends true and release sends false.
                    Find(w[1])?.SendMessage("OnPress", w[0] == "press");
                    break;
                case "key":
                    // The key name is parsed without regard to case.
                    EngineHost.PressKey(Enum.Parse<KeyCode>(w[1], true));
                    break;
                case "hold":
                    // Uses the invariant culture, so write 0.5, not 0,5.
                    EngineHost.HoldAxis(w[1], float.Parse(w[2], CultureInfo.InvariantCulture));
                    break;
                case "trigger":
                    // Nothing is sent when the other object has no Collider. A fourth word such as
                    // Stay or Exit is appended as typed, so it is case-sensitive.
                    var other = Find(w[2])?.GetComponent<Collider>();
                    if (other)
                        Find(w[1])?.SendMessage("OnTrigger" + (w.Length > 3 ? w[3] : "Enter"), other);
                    break;
                case "show":
                    Show();
                    break;
                default:
                    Console.WriteLine("unknown command: " + w[0]);
                    break;
            }
            // Inside the try, so a command that throws, for example one with missing words, prints
            // its error and runs no frame.
            EngineHost.Frames(frames);
        }
        catch (Exception e)
        {
            Console.WriteLine("error: " + e.Message);
        }
    }

    /// <summary>
    /// The forms are tried in order. For example, "1" gives int 1, "1.5" gives float 1.5, "true"
    /// gives bool true, "Success" gives its clip if one exists, and any other text stays a string.
    /// </summary>
    static object Value(string text)
    {
        if (int.TryParse(text, out var i))
            return i;
        if (float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out var f))
            return f;
        if (bool.TryParse(text, out var b))
            return b;
        // A sound's name stands for its clip, as a button's Inspector argument would.
        return (object)Levels.Clip(text) ?? text;
    }

    /// <summary>
    /// Prints a note and returns null, so callers skip the message through ?. instead of throwing.
    /// </summary>
    static GameObject Find(string name)
    {
        var found = GameObject.Find(name);
        if (found == null)
            Console.WriteLine("no active object named " + name);
        return found;
    }

    /// <summary>
    /// Angles above 180 are turned negative. For example, 270 gives -90, while 180 stays 180.
    /// </summary>
    static float Signed(float angle) => angle > 180 ? angle - 360 : angle;

    // Each active label with its text (and its alpha while fading), sprites with their image and turn, sliders, webcam views,
    // particles, the checkpoint arrow's turn on the car, then the active screens.
    static void Show()
    {
        // UILabel is tested before UI2DSprite, and a UITexture is printed only while its texture
        // is a WebCamTexture.
        foreach (MonoBehaviour b in UnityEngine.Object.FindObjectsOfType(typeof(MonoBehaviour)))
        {
            float turn = b.transform.localEulerAngles.z;
            if (b is UILabel label)
                Console.WriteLine(b.name + ": " + label.text + (label.alpha < 1 ? " (alpha " + label.alpha.ToString("0.00", CultureInfo.InvariantCulture) + ")" : ""));
            else if (b is UI2DSprite sprite)
                Console.WriteLine(b.name + ": [" + (sprite.sprite2D ? sprite.sprite2D.name : "") + "]" + (turn == 0 ? "" : $" turned {Signed(turn):0}°"));
            else if (b is UISlider slider)
                Console.WriteLine(b.name + ": " + slider.value.ToString("0.00", CultureInfo.InvariantCulture));
            else if (b is UITexture texture && texture.mainTexture is WebCamTexture cam)
                Console.WriteLine(b.name + ": camera " + cam.deviceName + (cam.isPlaying ? " playing" : " stopped") + (texture.flip == UIBasicSprite.Flip.Nothing ? "" : ", flipped"));
        }
        foreach (ParticleSystem particles in UnityEngine.Object.FindObjectsOfType(typeof(ParticleSystem)))
            Console.WriteLine(particles.name + ": particles at " + particles.time.ToString("0.00", CultureInfo.InvariantCulture) + " s");
        if (VRGame.Instance && VRGame.Instance.ArrowPointer.gameObject.activeInHierarchy)
            Console.WriteLine($"Arrow: turned {Signed(VRGame.Instance.ArrowPointer.localEulerAngles.y):0}°");
        // Lists the names of active transforms that end in "Screen" or "Dialog", such as
        // ShopLockScreen or BuyDialog.
        var screens = UnityEngine.Object.FindObjectsOfType(typeof(Transform)).Select(t => t.name).Where(n => n.EndsWith("Screen") || n.EndsWith("Dialog"));
        Console.WriteLine("screens: " + string.Join(", ", screens));
        Console.WriteLine($"display: {Screen.width}x{Screen.height}" + (Screen.fullScreen ? " full screen" : " window"));
    }
}
