// A user's taps, typed one a line: what the engine would pass to the scripts from the screen,
// the keyboard, the physics and the animations. Objects are named by their path in the scene
// (Canvas/MainMenu/Coins, or its end, MainMenu/Coins; Cards/PlayerCard(Clone)[1] for the second
// of several, Cards/PlayerCard(Clone){Bob} for the one showing Bob), or @Name for the player of
// that name (@me for the local one), followed by a path inside it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    public static class Commands
    {
        public const string Help = @"commands:
  call [path:]Type.Method [args]   a button's handler, or an animation event (args: text, numbers, object paths)
  tap path | press path [dx dy] | drag path dx dy | release path [dx dy]   pointer on an object
  type path text | clear path      keys typed into an input field
  slide path value                 a slider moved
  show path | hide path            an object shown or hidden
  touch pathA pathB | leave pathA pathB   two colliders start or stop touching
  axis name value                  a keyboard axis (Horizontal, Vertical)
  wait seconds | look path | quit";

        /// <summary>Runs one typed line; false when it asks to quit.</summary>
        public static bool Execute(string line)
        {
            List<string> words = Split(line);
            if (words.Count == 0 || words[0].StartsWith("#")) return true;
            string verb = words[0].ToLowerInvariant();
            List<string> args = words.Skip(1).ToList();
            switch (verb)
            {
                case "call": Call(args[0], args.Skip(1).ToList()); break;
                case "tap":
                    PlayerLoop.PointerDown(Find(args[0]), At(args[0], args, 1));
                    PlayerLoop.PointerUp(Find(args[0]), At(args[0], args, 1));
                    break;
                case "press": PlayerLoop.PointerDown(Find(args[0]), At(args[0], args, 1)); break;
                case "drag": PlayerLoop.Drag(Find(args[0]), At(args[0], args, 1)); break;
                case "release": PlayerLoop.PointerUp(Find(args[0]), At(args[0], args, 1)); break;
                case "type": Find(args[0]).GetComponent<InputField>().Type(string.Join(" ", args.Skip(1))); break;
                case "clear": Find(args[0]).GetComponent<InputField>().text = ""; break;
                case "slide": Find(args[0]).GetComponent<Slider>().value = Number(args[1]); break;
                case "show": Find(args[0]).SetActive(true); break;
                case "hide": Find(args[0]).SetActive(false); break;
                case "touch":
                    if (!PlayerLoop.Touch(Find(args[0]), Find(args[1]))) Console.WriteLine("[touch] no contact: an object is hidden or its collider is off");
                    break;
                case "leave": PlayerLoop.Leave(Find(args[0]), Find(args[1])); break;
                case "axis": PlayerLoop.SetAxis(args[0], Number(args[1])); break;
                case "look": Look(Find(args[0]), 0); break;
                case "quit": return false;
                default: Console.WriteLine(Help); break;
            }
            return true;
        }

        static List<string> Split(string line)
        {
            return Regex.Matches(line.Trim(), "\"([^\"]*)\"|(\\S+)").Cast<Match>()
                .Select(m => m.Groups[1].Success ? m.Groups[1].Value : m.Groups[2].Value).ToList();
        }

        static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

        static Vector2 At(string path, List<string> args, int from)
        {
            Vector2 offset = args.Count > from + 1 ? new Vector2(Number(args[from]), Number(args[from + 1])) : Vector2.zero;
            return (Vector2)Find(path).transform.position + offset;
        }

        /// <summary>The scene's object at that path, an active one before a hidden one.</summary>
        public static GameObject Find(string path)
        {
            if (path.StartsWith("@"))
            {
                string[] parts = path.Substring(1).Split(new[] { '/' }, 2);
                PlayerMovement player = parts[0] == "me" ? Manager.Instance.mainPlayer
                    : UnityEngine.Object.FindObjectsOfType<PlayerMovement>(true).FirstOrDefault(p => p.myData.playerName == parts[0]);
                if (player == null) throw new ArgumentException("no player named " + parts[0]);
                if (parts.Length == 1) return player.gameObject;
                return Inside(player.gameObject, parts[1]) ?? throw new ArgumentException("no " + parts[1] + " in " + parts[0]);
            }
            Match indexed = Regex.Match(path, @"^(.*?)(?:\[(\d+)\]|\{([^}]*)\})(?:/(.*))?$");
            string wanted = indexed.Success ? indexed.Groups[1].Value : path;
            var matches = PlayerLoop.AllObjects().Where(g => g && (g.Path() == wanted || g.Path().EndsWith("/" + wanted))).ToList();
            GameObject found = !indexed.Success ? matches.OrderBy(g => g.activeInHierarchy ? 0 : 1).FirstOrDefault()
                : indexed.Groups[2].Success ? matches.ElementAtOrDefault(int.Parse(indexed.Groups[2].Value))
                : matches.FirstOrDefault(g => g.GetComponentsInChildren<IShownText>(true).Any(t => t.Shown == indexed.Groups[3].Value));
            if (found != null && indexed.Success && indexed.Groups[4].Success) found = Inside(found, indexed.Groups[4].Value);
            return found ?? throw new ArgumentException("no object at " + path);
        }

        /// <summary>The object at that path inside another.</summary>
        static GameObject Inside(GameObject outer, string path)
        {
            return outer.GetComponentsInChildren<Transform>(true).Select(t => t.gameObject)
                .FirstOrDefault(g => g.Path() == outer.Path() + "/" + path);
        }

        static Type TypeNamed(string name)
        {
            return new[] { typeof(GetInfo).Assembly, typeof(GameObject).Assembly }.SelectMany(a => a.GetTypes())
                .FirstOrDefault(t => t.Name == name) ?? throw new ArgumentException("no type " + name);
        }

        static void Call(string target, List<string> args)
        {
            string path = target.Contains(":") ? target.Substring(0, target.LastIndexOf(':')) : null;
            string member = path == null ? target : target.Substring(path.Length + 1);
            Type type = TypeNamed(member.Substring(0, member.LastIndexOf('.')));
            string name = member.Substring(member.LastIndexOf('.') + 1);
            Component instance = path != null ? Find(path).GetComponent(type)
                : UnityEngine.Object.FindObjectsOfType<Component>(true).Where(type.IsInstanceOfType)
                    .OrderBy(c => c.gameObject.activeInHierarchy ? 0 : 1).FirstOrDefault();
            if (instance == null) throw new ArgumentException("no " + type.Name + " in the scene");
            MethodInfo method = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args.Count)
                ?? throw new ArgumentException("no " + type.Name + "." + name + " taking " + args.Count + " values");
            object[] values = method.GetParameters().Select((p, i) => Value(args[i], p.ParameterType)).ToArray();
            object result;
            try { result = method.Invoke(instance, values); }
            catch (TargetInvocationException e) { throw e.InnerException; }
            if (method.ReturnType != typeof(void)) Console.WriteLine("[returned] " + result);
        }

        static object Value(string text, Type type)
        {
            if (type == typeof(string)) return text;
            if (type == typeof(GameObject)) return Find(text);
            if (typeof(Component).IsAssignableFrom(type)) return Find(text).GetComponent(type);
            return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }

        static void Look(GameObject g, int depth)
        {
            string text = string.Join("; ", g.GetComponents<IShownText>().Select(t => t.Shown).Where(t => t != ""));
            float turn = g.transform.localRotation.eulerAngles.z;
            string at = (g.transform is RectTransform ? "" : " at " + g.transform.position) + (Math.Abs(turn) > 0.5f ? " turned " + Math.Round(turn) : "");
            Console.WriteLine(new string(' ', depth * 2) + g.name + at + (g.activeSelf ? "" : " (hidden)") + (text != "" ? ": " + text : ""));
            if (depth < 4)
                foreach (Transform child in g.transform) Look(child.gameObject, depth + 1);
        }
    }
}
