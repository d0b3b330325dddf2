// The host's part: registers the scenes and prefabs, starts at Splash, and turns command lines into
// frames, input, contacts and notifications. No game rules live here.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Example
{
    public static class Host
    {
        /// <summary>A fresh world with the scenes of one game ("car", "demo" or "iap"), at Splash.</summary>
        public static void Start(string game)
        {
            World.Reset();
            Scenes.Register(game);
            World.LoadSceneNow("Splash");
        }

        /// <summary>An object by name: an active one first, else an inactive one.</summary>
        public static GameObject Find(string name)
        {
            var all = World.LiveObjects().Where(g => g.name == name).ToList();
            return all.FirstOrDefault(g => g.activeInHierarchy) ?? all.FirstOrDefault();
        }

        public static void Execute(string line)
        {
            string[] w = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0 || w[0].StartsWith("#")) return;
            switch (w[0])
            {
                case "wait": World.Run(Float(w[1])); break;
                case "click": Click(w[1]); break;
                case "touch": Touch(Float(w[1]), Float(w[2])); break;
                case "drag": Drag(Float(w[1])); break;
                case "key": Key((KeyCode)Enum.Parse(typeof(KeyCode), w[1])); break;
                case "hit": Hit(w[1], w[2]); break;
                case "push": AndroidDevice.OpenNotification(int.Parse(w[1])); World.Step(); break;
                case "prefs": foreach (var p in PlayerPrefs.All()) Console.WriteLine("pref " + p.Key + " = " + p.Value); break;
                case "show": Console.WriteLine(Show(w[1])); break;
                default: Console.WriteLine("unknown command: " + line); break;
            }
        }

        static float Float(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

        /// <summary>Selects the object in the event system and presses its button.</summary>
        public static void Click(string name)
        {
            GameObject go = Find(name);
            Button button = go == null ? null : go.GetComponent<Button>();
            if (button == null) { Console.WriteLine("no button " + name); return; }
            EventSystem.current.SetSelectedGameObject(go);
            button.OnPointerClick(new PointerEventData());
            World.Step();
        }

        /// <summary>A tap: mouse down and a touch that begins, then mouse up and a touch that ends.</summary>
        public static void Touch(float x, float y)
        {
            var p = new Vector2(x, y);
            World.QueueInput(() => { Input.PressMouse(0, p); Input.touches = new[] { new UnityEngine.Touch { position = p, phase = TouchPhase.Began, tapCount = 1 } }; });
            World.QueueInput(() => { Input.ReleaseMouse(0, p); Input.touches = new[] { new UnityEngine.Touch { position = p, phase = TouchPhase.Ended, tapCount = 1 } }; });
            World.RunInput();
        }

        /// <summary>One frame of a touch that moves by DX pixels.</summary>
        public static void Drag(float dx)
        {
            World.QueueInput(() => Input.touches = new[] { new UnityEngine.Touch { position = new Vector2(Screen.width / 2f + dx, 400f), deltaPosition = new Vector2(dx, 0f), phase = TouchPhase.Moved } });
            World.RunInput();
        }

        public static void Key(KeyCode key)
        {
            World.QueueInput(() => Input.PressKey(key));
            World.QueueInput(() => Input.ReleaseKey(key));
            World.RunInput();
        }

        /// <summary>A contact: A's scripts get OnTriggerEnter and OnCollisionEnter with B's collider.</summary>
        public static void Hit(string a, string b)
        {
            GameObject target = Find(a), other = Find(b);
            Collider collider = other == null ? null : other.GetComponent<Collider>();
            if (target == null || collider == null) { Console.WriteLine("no contact " + a + " " + b); return; }
            target.SendMessage("OnTriggerEnter", collider, SendMessageOptions.DontRequireReceiver);
            target.SendMessage("OnCollisionEnter", new Collision(collider), SendMessageOptions.DontRequireReceiver);
            World.Step();
        }

        /// <summary>An object's active state, position and the texts below it.</summary>
        public static string Show(string name)
        {
            GameObject go = Find(name);
            if (go == null) return name + ": not found";
            var texts = go.GetComponentsInChildren<Text>(true).Select(t => t.name + "=\"" + t.text + "\"")
                .Concat(go.GetComponentsInChildren<TMPro.TMP_Text>(true).Select(t => t.name + "=\"" + t.text + "\""))
                .Concat(go.GetComponentsInChildren<TextMesh>(true).Select(t => t.name + "=\"" + t.text + "\""));
            return name + ": " + (go.activeInHierarchy ? "active" : "inactive") + " pos=" + go.transform.position + " " + string.Join(" ", texts);
        }
    }
}
