// The start: registers the scenes, loads the first and plays the typed commands of standard input
// on the engine stand-in, as the screen, touch and keys would.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace PixelGTA.Game
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            Scenes.Register();
            Host.LoadScene(args.Length > 0 ? args[0] : "Menu");
            MyAppodeal.instance.Init();
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                if (!Command(line.Trim()))
                {
                    return;
                }
            }
            Host.Quit();
        }

        /// <summary>
        /// Plays one typed command; false once the game has quit. A mistyped number or key is answered
        /// as an unknown command is.
        /// </summary>
        public static bool Command(string line)
        {
            try
            {
                return Play(line);
            }
            catch (Exception e) when (e is FormatException || e is ArgumentException)
            {
                Console.WriteLine("not understood " + line);
                return true;
            }
        }

        private static bool Play(string line)
        {
            var parts = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0)
            {
                return true;
            }
            var arg = parts.Length > 1 ? string.Join(" ", parts, 1, parts.Length - 1) : string.Empty;
            switch (parts[0])
            {
                case "wait":
                    Host.Run(float.Parse(arg, CultureInfo.InvariantCulture));
                    break;
                case "click":
                    var button = Find(arg)?.GetComponent<Button>();
                    if (button && button.interactable)
                    {
                        button.onClick.Invoke();
                    }
                    else
                    {
                        Console.WriteLine("no button " + arg);
                    }
                    break;
                case "down":
                case "up":
                    Press(arg, parts[0] == "down");
                    break;
                case "key":
                    Host.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), arg, true));
                    Host.Frame();
                    break;
                case "axis":
                    Host.SetAxis(string.Join(" ", parts, 1, parts.Length - 2), float.Parse(parts[parts.Length - 1], CultureInfo.InvariantCulture));
                    break;
                case "show":
                    Show();
                    break;
                case "where":
                    Where(arg);
                    break;
                case "quit":
                    Host.Quit();
                    return false;
                default:
                    Console.WriteLine("unknown command " + parts[0]);
                    break;
            }
            return true;
        }

        // NAME, or PARENT/CHILD for one of several objects of the same name (a shop panel's Buy); the first
        // active one, or for where the first of all.
        private static GameObject Find(string name, bool active = true)
        {
            var path = name.Split('/', 2);
            return Host.FindAll(path[0]).Select(o => path.Length > 1 ? o.transform.Find(path[1])?.gameObject : o)
                .FirstOrDefault(o => o && (o.activeInHierarchy || !active));
        }

        // The object's place and state, and what a screen would show of it: its renderer and its particles.
        private static void Where(string name)
        {
            var found = Find(name, false);
            if (!found)
            {
                Console.WriteLine("nothing named " + name);
                return;
            }
            var line = string.Format(CultureInfo.InvariantCulture, "{0} at {1} rotation {2} active {3}", name, found.transform.position, found.transform.eulerAngles, found.activeInHierarchy);
            var renderer = found.GetComponent<Renderer>();
            if (renderer)
            {
                line += string.Format(CultureInfo.InvariantCulture, " renderer {0} colour {1}", renderer.enabled ? "shown" : "hidden", renderer.material.color);
            }
            var particles = found.GetComponent<ParticleSystem>();
            if (particles)
            {
                line += particles.isPlaying ? " playing" : " stopped";
            }
            Console.WriteLine(line);
        }

        private static void Press(string name, bool down)
        {
            var target = Find(name);
            if (!target)
            {
                Console.WriteLine("nothing named " + name);
                return;
            }
            var pointerDown = target.GetComponent<IPointerDownHandler>();
            var pointerUp = target.GetComponent<IPointerUpHandler>();
            if (down && pointerDown != null)
            {
                pointerDown.OnPointerDown(new PointerEventData());
            }
            else if (!down && pointerUp != null)
            {
                pointerUp.OnPointerUp(new PointerEventData());
            }
            target.SendMessage("OnPress", down, SendMessageOptions.DontRequireReceiver);
        }

        private static void Show()
        {
            foreach (var text in UnityEngine.Object.FindObjectsOfType<Text>())
            {
                Console.WriteLine(text.name + ": " + text.text);
            }
            foreach (var image in UnityEngine.Object.FindObjectsOfType<Image>())
            {
                Console.WriteLine(image.name + " (" + image.color + ")");
            }
            foreach (var label in GUI.Labels)
            {
                Console.WriteLine("label: " + label);
            }
        }
    }
}
