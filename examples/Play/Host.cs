/*
 * Sets up a scripted session in which each scene of the game is built in code and driven by text
 * commands. The constructor resets EngineHost with the data directory and seed, creates the shared
 * mixer, registers the five scene builders under indexes 0 to 4, loads the menu and runs one
 * frame. Execute takes a snapshot of Screen, runs a click, drag, key or wait command, runs a frame
 * and returns the difference between the two snapshots. Find resolves object names for Click and
 * Drag, which stand in for the mouse using SetMouse and SendMessage.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

namespace Play
{
    // Unity's part: registers the scenes, runs frames, delivers clicks, drags and keys, prints the screen.
    public class Host
    {
        // The one mixer asset both the menu and the game use.
        public static AudioMixer Mixer { get; private set; }

        public Host(string dataDir, int seed)
        {
            EngineHost.Reset(dataDir, seed);
            // The mixer has to exist before scene 0 is built, because BuildMenu stores Host.Mixer
            // in the menu's m_audioMix.
            Mixer = new AudioMixer { name = "Mixer" };
            EngineHost.RegisterScene(0, "Menu", MenuScenes.BuildMenu);
            EngineHost.RegisterScene(1, "Intro", MenuScenes.BuildIntro);
            EngineHost.RegisterScene(2, "MenuMissions", MenuScenes.BuildMissions);
            // Index 3 is the game scene that every SceneLoader in MenuScenes is given as its
            // indexScene.
            EngineHost.RegisterScene(3, "Map2", GameScene.Build);
            EngineHost.RegisterScene(4, "Win", MenuScenes.BuildWin);
            EngineHost.LoadScene(0);
            EngineHost.Frame();
        }

        // Runs one command and returns what it prints: the screen for look, else the lines that changed (+ new, - gone).
        public string Execute(string line)
        {
            // A null separator splits on whitespace and empty entries are dropped, so "click
            // Start" gives two tokens and a blank line gives none.
            string[] a = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (a.Length == 0) return "";
            // look and quit return before the snapshot and without a frame, so neither of them
            // changes the game.
            if (a[0] == "look" && a.Length == 1) return string.Join("\n", Screen());
            if (a[0] == "quit" && a.Length == 1) return "bye";
            List<string> before = Screen();
            string error = null;
            try
            {
                // Each command needs its exact token count; any other count falls through to the
                // unknown-command message.
                if (a[0] == "click" && a.Length == 2) error = Click(a[1]);
                else if (a[0] == "drag" && a.Length == 3) error = Drag(a[1], a[2]);
                else if (a[0] == "key" && a.Length == 2 && Enum.TryParse(a[1], true, out KeyCode key) && !char.IsDigit(a[1][0])) EngineHost.PressKey(key);
                else if (a[0] == "wait" && a.Length == 2 && float.TryParse(a[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float s) && s >= 0) EngineHost.Wait(s);
                else return "error: unknown command: " + line.Trim() + " (look, click NAME[#k], drag NAME TARGET, key KEY, wait SECONDS, quit)";
            }
            catch (Exception e)
            {
                // A command that throws is only logged, with error still null, so the frame and
                // the diff below still run and report whatever changed before the throw.
                Debug.Log(e.ToString());
            }
            // Errors from Click or Drag return before the frame, so a refused command never
            // advances the game.
            if (error != null) return "error: " + error;
            EngineHost.Frame();
            List<string> after = Screen();
            // Except works on sets, so repeated identical lines collapse into one. Additions come
            // before removals, so a counter moving from "Count1: 0/5" to "Count1: 1/5" prints "+
            // Count1: 1/5" and then "- Count1: 0/5".
            IEnumerable<string> changes = after.Except(before).Select(l => "+ " + l).Concat(before.Except(after).Select(l => "- " + l));
            return changes.Any() ? string.Join("\n", changes) : "(no change)";
        }

        // Every active Text and Button, then the scene.
        public static List<string> Screen()
        {
            List<string> lines = new List<string>();
            // The bare g test uses Unity's bool conversion to skip destroyed objects, and
            // activeInHierarchy also hides children of inactive parents. An object with both a
            // Text and a Button gives two lines.
            foreach (GameObject go in EngineHost.SceneObjects().Where(g => g && g.activeInHierarchy))
            {
                Text text = go.GetComponent<Text>();
                if (text != null) lines.Add(go.name + ": " + text.text);
                Button button = go.GetComponent<Button>();
                if (button != null) lines.Add("[" + go.name + "]" + (button.interactable ? "" : " (disabled)"));
            }
            lines.Add("scene " + EngineHost.ActiveScene);
            return lines;
        }

        // The k-th active object of that name (an instantiated "NAME(Clone)" answers to NAME too): "NAME" or "NAME#k".
        public static GameObject Find(string spec)
        {
            int k = 1, hash = spec.LastIndexOf('#');
            // A '#' at index 0 stays part of the name. A suffix that is not a number leaves spec
            // whole, and the else restores k because a failed TryParse sets it to 0. "Quest#2"
            // gives spec "Quest" with k = 2 and skips one match, while "#0" skips none and acts
            // like "#1".
            if (hash > 0 && int.TryParse(spec.Substring(hash + 1), out k)) spec = spec.Substring(0, hash);
            else k = 1;
            return EngineHost.SceneObjects().Where(g => g && g.activeInHierarchy && (g.name == spec || g.name == spec + "(Clone)")).Skip(k - 1).FirstOrDefault();
        }

        string Click(string name)
        {
            GameObject go = Find(name);
            if (go == null) return "no active object " + name;
            Button button = go.GetComponent<Button>();
            // Buttons are clicked by invoking onClick directly, without any mouse position, and
            // are refused when either the Button is disabled or interactable is false.
            if (button != null)
            {
                if (!button.interactable || !button.enabled) return name + " is not interactable";
                button.onClick.Invoke();
                return null;
            }
            if (OutOfReach(go)) return name + " is out of reach";
            // Any other object gets the pointer placed on it and the two mouse messages. With
            // DontRequireReceiver, an object that has no handler is left untouched with no error.
            EngineHost.SetMouse(go.transform.position, true, false, true);
            go.SendMessage("OnMouseDown", SendMessageOptions.DontRequireReceiver);
            go.SendMessage("OnMouseUp", SendMessageOptions.DontRequireReceiver);
            return null;
        }

        // Unity sends the mouse messages through the object's collider: none while it is disabled.
        static bool OutOfReach(GameObject go)
        {
            Collider2D collider = go.GetComponent<Collider2D>();
            // An object without a Collider2D is always reachable.
            return collider != null && !collider.enabled;
        }

        // Presses on the object, holds the mouse button over the target for a few frames, releases on the object.
        string Drag(string name, string target)
        {
            GameObject go = Find(name), to = Find(target);
            if (go == null || to == null) return "no active object " + (go == null ? name : target);
            // Only the dragged object is checked for reach, not the target.
            if (OutOfReach(go)) return name + " is out of reach";
            EngineHost.SetMouse(go.transform.position, true, true, false);
            go.SendMessage("OnMouseDown", SendMessageOptions.DontRequireReceiver);
            // A frame runs after the press so the object's handlers see it before the pointer
            // moves; then five frames run with the pointer held over the target.
            EngineHost.Frame();
            for (int i = 0; i < 5; i++)
            {
                EngineHost.SetMouse(to.transform.position, false, true, false);
                EngineHost.Frame();
            }
            EngineHost.SetMouse(to.transform.position, false, false, true);
            // The release is sent to the dragged object, not the target, and Execute runs the next
            // frame after Drag returns.
            go.SendMessage("OnMouseUp", SendMessageOptions.DontRequireReceiver);
            return null;
        }
    }
}
