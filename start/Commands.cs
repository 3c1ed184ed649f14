/*
 * Runs text commands that drive the game: each line is split on spaces, its first word picks a
 * case, and objects are looked up by Find among Engine.Objects. Most commands act directly on
 * Unity UI components or event-handler interfaces. wait and key advance Engine, and pause and
 * resume broadcast application messages. Any exception is caught and printed as "cannot <line>:
 * <message>", so a bad line does not end the loop; only quit returns false. PathOf builds the path
 * that Find accepts and Show prints.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Start
{
    /// <summary>The typed commands: wait, call, click, drag, set, key, pause, resume, show, quit.</summary>
    public static class Commands
    {
        /// <summary>Runs one command line; false once the command was quit.</summary>
        public static bool Run(string line, TextWriter output)
        {
            // Runs of spaces collapse, so "click  okBtn" gives two words; a blank line returns
            // true and runs nothing.
            string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) return true;
            try
            {
                switch (words[0])
                {
                    case "wait":
                        // The invariant culture makes "0.5" parse with a dot as the decimal
                        // separator whatever the host's locale.
                        Engine.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
                        break;
                    case "call":
                        // Words after the method name become its arguments, so "call shop Buy gem
                        // 3" looks for a public Buy taking two parameters.
                        Call(Find(words[1]), words[2], words.Skip(3).ToArray(), output);
                        break;
                    case "click":
                        // Find throws ArgumentException when nothing active matches; the catch
                        // below turns that into a printed line.
                        GameObject clicked = Find(words[1]);
                        Button button = clicked.GetComponent<Button>();
                        // A tap on a Button (its OnPointerClick); else on the object's collider, which Unity reports as OnMouseDown.
                        if (button == null && clicked.GetComponent<Collider>() != null) clicked.SendMessage("OnMouseDown");
                        else if (!button.IsActive() || !button.IsInteractable()) throw new InvalidOperationException("not interactable");
                        else button.OnPointerClick(new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current));
                        break;
                    case "drag":
                        Drag(Find(words[1]), new Vector2(float.Parse(words[2], CultureInfo.InvariantCulture), float.Parse(words[3], CultureInfo.InvariantCulture)));
                        break;
                    case "set":
                        // The remaining words are joined with single spaces, so text with spaces
                        // can be typed, though runs of spaces shrink to one.
                        Set(Find(words[1]), string.Join(" ", words.Skip(2)));
                        break;
                    case "key":
                        // Key names match case-insensitively, so "key escape" gives
                        // KeyCode.Escape; one Engine frame follows the press.
                        Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true));
                        Engine.Frame();
                        break;
                    case "pause": // the app goes to the background
                        // Focus goes before pause here and comes back after it on resume, so
                        // handlers see the two messages in mirrored order.
                        Engine.Broadcast("OnApplicationFocus", false);
                        Engine.Broadcast("OnApplicationPause", true);
                        break;
                    case "resume": // and comes back
                        Engine.Broadcast("OnApplicationPause", false);
                        Engine.Broadcast("OnApplicationFocus", true);
                        break;
                    case "show":
                        Show(words.Length > 1 ? Find(words[1]) : null, output);
                        break;
                    case "quit":
                        Engine.Quit();
                        return false;
                    default:
                        output.WriteLine("unknown command: " + words[0]);
                        break;
                }
            }
            catch (Exception e)
            {
                // Every failure lands here, from a missing word (an index out of range) to a
                // failed parse, and the loop goes on.
                output.WriteLine("cannot " + line.Trim() + ": " + e.Message);
            }
            return true;
        }

        /// <summary>The path of an object, as show prints it: its names from the root, joined by '/'.</summary>
        public static string PathOf(GameObject go)
        {
            // Recurses to the root: a child "okBtn" of "popup" under "Canvas" gives
            // "Canvas/popup/okBtn".
            return go.transform.parent == null ? go.name : PathOf(go.transform.parent.gameObject) + "/" + go.name;
        }

        /// <summary>An active object by path or name, else the object of a behaviour of that class.</summary>
        public static GameObject Find(string name)
        {
            // Only objects active in the hierarchy count, so the buttons of a hidden popup cannot
            // be found until it opens.
            var active = Engine.Objects.Where(go => go.activeInHierarchy).ToList();
            // NAME#N: the Nth active object of that path or name, for copies of one prefab under one parent.
            int hash = name.LastIndexOf('#');
            // hash > 0 keeps a name that starts with '#' whole; "slot#2" gives key "slot" and n 2,
            // and ElementAtOrDefault(1) picks the second match; "#0" or a number past the last
            // match yields null and the error.
            if (hash > 0 && int.TryParse(name.Substring(hash + 1), out int n))
            {
                string key = name.Substring(0, hash);
                GameObject nth = active.Where(go => PathOf(go) == key || go.name == key).ElementAtOrDefault(n - 1);
                if (nth == null) throw new ArgumentException("no active object " + name);
                return nth;
            }
            // A full path is tried first, then a bare name, then below a component class name, so
            // "achievementSlotUI" finds the first active object carrying that behaviour.
            GameObject found = active.FirstOrDefault(go => PathOf(go) == name) ?? active.FirstOrDefault(go => go.name == name);
            if (found != null) return found;
            found = active.FirstOrDefault(go => go.GetComponents<Component>().Any(c => c.GetType().Name == name));
            if (found == null) throw new ArgumentException("no active object " + name);
            return found;
        }

        static void Call(GameObject go, string method, string[] args, TextWriter output)
        {
            foreach (Component c in go.GetComponents<Component>())
            {
                // Only public methods are searched, component by component, taking the first with
                // that name and argument count; overloads with equal counts go by reflection's
                // order.
                MethodInfo m = c.GetType().GetMethods().FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args.Length);
                if (m == null) continue;
                object[] values = m.GetParameters().Select((p, i) => Parse(args[i], p.ParameterType)).ToArray();
                object result;
                try { result = m.Invoke(c, values); }
                catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return; } // as a wired button's fault: logged
                // Results of non-void methods are printed, so a method returning an int writes the
                // number.
                if (m.ReturnType != typeof(void)) output.WriteLine(result);
                return;
            }
            throw new ArgumentException(go.name + " has no public method " + method + " taking " + args.Length + " arguments");
        }

        static object Parse(string text, Type type)
        {
            if (type == typeof(string)) return text;
            // Enums parse by name, ignoring case; other types go through Convert.ChangeType, so
            // "3" becomes an int for an int parameter.
            if (type.IsEnum) return Enum.Parse(type, text, true);
            return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }

        /// <summary>A finger put down on the object (its position as the screen point) and moved by delta: the object's
        /// pointer-down, begin-drag, drag and end-drag handlers, in that order.</summary>
        static void Drag(GameObject go, Vector2 delta)
        {
            // The object's world position serves as the screen point. The delta is added after
            // begin-drag, so a drag of 100 0 from (0,0) gives drag and end-drag the point (100,0).
            var data = new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current) { position = go.transform.position };
            Component[] all = go.GetComponents<Component>();
            // Handlers come only from the object's own components, not from its parents or
            // children.
            foreach (var h in all.OfType<UnityEngine.EventSystems.IPointerDownHandler>()) h.OnPointerDown(data);
            foreach (var h in all.OfType<UnityEngine.EventSystems.IBeginDragHandler>()) h.OnBeginDrag(data);
            data.position += delta;
            foreach (var h in all.OfType<UnityEngine.EventSystems.IDragHandler>()) h.OnDrag(data);
            foreach (var h in all.OfType<UnityEngine.EventSystems.IEndDragHandler>()) h.OnEndDrag(data);
        }

        static void Set(GameObject go, string value)
        {
            InputField field = go.GetComponent<InputField>();
            Toggle toggle = go.GetComponent<Toggle>();
            Slider slider = go.GetComponent<Slider>();
            // The first of InputField, Toggle, Slider present wins; a Toggle takes "true" or
            // "false" through bool.Parse.
            if (field != null) field.text = value;
            else if (toggle != null) toggle.isOn = bool.Parse(value);
            else if (slider != null) slider.value = float.Parse(value, CultureInfo.InvariantCulture);
            else throw new ArgumentException(go.name + " has no InputField, Toggle or Slider");
        }

        /// <summary>The active objects under root (or all), a line each with what they show.</summary>
        static void Show(GameObject root, TextWriter output)
        {
            output.WriteLine("scene: " + SceneManager.GetActiveScene().name);
            foreach (GameObject go in Engine.Objects.ToArray())
            {
                if (!go.activeInHierarchy) continue;
                string path = PathOf(go);
                // Passes the root itself and objects whose path starts with the root's path plus
                // '/', so root "popup" does not also take "popupBg".
                if (root != null && path != PathOf(root) && !path.StartsWith(PathOf(root) + "/")) continue;
                var parts = new List<string> { path };
                foreach (Component c in go.GetComponents<Component>())
                {
                    if (c is Text text) parts.Add("Text \"" + text.text + "\"");
                    // Fill prints with at most two decimals, 0.333 as "0.33" and 1 as "1"; the
                    // sprite name is added only for an enabled image whose sprite has a non-empty
                    // name.
                    if (c is Image image) parts.Add(string.Format(CultureInfo.InvariantCulture, "Image fill {0:0.##}", image.fillAmount)
                        + (image.enabled && image.sprite != null && image.sprite.name != "" ? " sprite " + image.sprite.name : ""));
                    if (c is Toggle toggle) parts.Add("Toggle " + toggle.isOn);
                    if (c is Slider slider) parts.Add(string.Format(CultureInfo.InvariantCulture, "Slider {0:0.##}", slider.value));
                    if (c is InputField field) parts.Add("InputField \"" + field.text + "\"");
                }
                // Each object's parts go on one line, separated by two spaces.
                output.WriteLine(string.Join("  ", parts));
            }
        }
    }
}
