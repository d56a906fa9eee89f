/*
 * Drives the game from typed text by running the engine at a fixed 0.02-second step. Start resets
 * the engine, seeds the random generator, hooks the sound event, registers the scenes, loads scene
 * 0 and runs one step. Each Run call then splits one line into words and plays it as a wait, a key
 * press, a camera turn, or a printout of texts or of one object's values. All output goes to the
 * writer given at construction, and the sound hook stays attached until Dispose. Start must come
 * before any Run, so that a scene exists to look at or print.
 */
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Host.Scenes;

namespace Host
{
    /// <summary>
    /// The engine's part of a run: registers the scenes, loads scene 0, runs frames at a fixed step and plays the
    /// typed commands of the head and the gamepad. Log messages print as they come; what starts playing prints as
    /// a sound line.
    /// </summary>
    public sealed class HostSession : IDisposable
    {
        /// <summary>
        /// Every engine step advances 0.02 seconds, so one second of game time is 50 steps. Wait,
        /// the one-step "key" press and Start's first step all count in this unit.
        /// </summary>
        public const float FrameTime = 0.02f;

        /// <summary>
        /// The same writer takes command replies, error lines and the "sound:" lines from the
        /// static AudioSource.started event.
        /// </summary>
        private readonly TextWriter _out;

        public HostSession(TextWriter output)
        {
            _out = output;
        }

        public void Start()
        {
            // The order matters: the engine and the random seed are reset before anything is
            // built, so each session starts from the same state. The handler is attached before
            // scene 0 loads, so sounds started during the load are printed too. The scenes are
            // registered before LoadScene(0) asks for index 0.
            Engine.Reset();
            UnityEngine.Random.InitState(1);
            AudioSource.started += PrintSound;
            SceneList.Register();
            SceneManager.LoadScene(0);
            Engine.Step(FrameTime);
        }

        public void Dispose()
        {
            // AudioSource.started is static, so without this line the handler would keep printing
            // to this writer after the session ends.
            AudioSource.started -= PrintSound;
        }

        private void PrintSound(AudioSource source)
        {
            // Example: a source named "Thunder" playing a clip named "Thunder1" prints "sound:
            // Thunder (Thunder1)".
            _out.WriteLine("sound: " + source.name + " (" + source.clip.name + ")");
        }

        /// <summary>
        /// Runs frames for the given seconds of real time.
        /// </summary>
        public void Wait(float seconds)
        {
            // At least one step always runs. For example, "wait 0.5" gives 0.5 / 0.02 = 25 steps,
            // and "wait 0.005" rounds 0.25 down to 0 but still runs 1 step.
            int frames = Mathf.Max(1, Mathf.RoundToInt(seconds / FrameTime));
            for (int i = 0; i < frames; i++)
            {
                Engine.Step(FrameTime);
            }
        }

        /// <summary>
        /// Plays one command; false after quit.
        /// </summary>
        public bool Run(string line)
        {
            // Extra spaces and tabs collapse, so "hold   Space  2" still gives three words.
            string[] words = line.Trim().Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            // A blank line or a line starting with "#" is skipped and keeps the session running.
            if (words.Length == 0 || words[0].StartsWith("#"))
            {
                return true;
            }
            try
            {
                switch (words[0])
                {
                    case "quit":
                        return false;
                    case "wait":
                        // A missing argument throws IndexOutOfRangeException and a non-number
                        // throws FormatException. The catch below turns both into a "bad command"
                        // line instead of ending the run.
                        Wait(Number(words[1]));
                        break;
                    case "key":
                        // A key named with any letter case is held for exactly one 0.02-second
                        // step.
                        Hold(Key(words[1]), FrameTime);
                        break;
                    case "hold":
                        Hold(Key(words[1]), Number(words[2]));
                        break;
                    case "look":
                        // With exactly two numbers after "look" the head turns to that yaw and
                        // pitch. Any other form takes the whole rest of the line, spaces included,
                        // as an object name. Substring(4) cuts the word "look" off the trimmed
                        // line.
                        if (words.Length == 3)
                        {
                            LookAt(Number(words[1]), Number(words[2]));
                        }
                        else
                        {
                            LookAt(line.Trim().Substring(4).Trim());
                        }
                        break;
                    case "screen":
                        Screen();
                        break;
                    case "show":
                        // The whole rest of the line after "show" is the name, so names with
                        // spaces work here.
                        Show(line.Trim().Substring(4).Trim());
                        break;
                    default:
                        _out.WriteLine("unknown command: " + words[0]);
                        break;
                }
            }
            catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException)
            {
                // Only these three exception types are caught, which covers missing words, bad
                // numbers and unknown key names (Enum.Parse throws ArgumentException). Any other
                // exception leaves Run.
                _out.WriteLine("bad command: " + line.Trim() + " (" + e.Message + ")");
            }
            return true;
        }

        private static float Number(string word)
        {
            return float.Parse(word, CultureInfo.InvariantCulture);
        }

        private static KeyCode Key(string name)
        {
            return (KeyCode)Enum.Parse(typeof(KeyCode), name, true);
        }

        private void Hold(KeyCode key, float seconds)
        {
            Input.Press(key);
            Wait(seconds);
            Input.Release(key);
        }

        private void LookAt(float yaw, float pitch)
        {
            Camera head = Camera.main;
            if (head == null)
            {
                _out.WriteLine("no head camera");
                return;
            }
            // The pitch is negated because a positive Euler x rotation tilts the camera down.
            // "look 90 30" therefore faces +x and tilts 30 degrees up.
            head.transform.rotation = Quaternion.Euler(-pitch, yaw, 0f);
        }

        private void LookAt(string name)
        {
            Camera head = Camera.main;
            // GameObject.Find only sees active objects, which is why the error names "nothing
            // active".
            GameObject target = GameObject.Find(name);
            if (head == null || target == null)
            {
                _out.WriteLine(head == null ? "no head camera" : "nothing active named " + name);
                return;
            }
            Collider collider = target.GetComponent<Collider>();
            // An enabled collider's bounds centre is the aim point, so the head looks at the
            // middle of the body rather than at the pivot, which is often at the feet. Otherwise
            // the transform position is used.
            Vector3 point = collider != null && collider.enabled ? collider.bounds.center : target.transform.position;
            head.transform.rotation = Quaternion.LookRotation(point - head.transform.position, Vector3.up);
        }

        /// <summary>
        /// Prints the texts that can be seen: the active UI texts and text meshes, with their objects' names.
        /// </summary>
        private void Screen()
        {
            // FindObjectsOfType returns only active objects. An empty text is skipped, and
            // newlines become spaces so that each text prints on one line.
            foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>())
            {
                if (text.enabled && text.text.Length > 0)
                {
                    _out.WriteLine(text.name + ": " + text.text.Replace("\n", " "));
                }
            }
            foreach (TextMesh text in UnityEngine.Object.FindObjectsOfType<TextMesh>())
            {
                MeshRenderer renderer = text.GetComponent<MeshRenderer>();
                // TextMesh has no enabled flag, so the renderer's flag decides visibility. A text
                // mesh without a renderer still prints.
                if ((renderer == null || renderer.enabled) && text.text.Length > 0)
                {
                    _out.WriteLine(text.name + ": " + text.text.Replace("\r\n", " ").Replace("\n", " "));
                }
            }
        }

        /// <summary>
        /// Prints the named object (active or not): its state, transform and its components' public values.
        /// </summary>
        private void Show(string name)
        {
            GameObject target = null;
            foreach (GameObject go in Resources.FindObjectsOfTypeAll<GameObject>())
            {
                // Inactive objects are included. The first match is kept unless a later one is
                // active while the kept one is not. For example, an inactive "Lift" followed by an
                // active "Lift" picks the active one.
                if (go.name == name && (target == null || go.activeInHierarchy && !target.activeInHierarchy))
                {
                    target = go;
                }
            }
            if (target == null)
            {
                _out.WriteLine("nothing named " + name);
                return;
            }
            Transform t = target.transform;
            _out.WriteLine(name + ": active " + target.activeInHierarchy + " (self " + target.activeSelf + "), tag " + target.tag
                + ", position " + t.position + ", rotation " + t.eulerAngles + ", scale " + t.localScale);
            foreach (Component c in target.GetComponents<Component>())
            {
                // The Transform is skipped here because its position, rotation and scale are
                // already printed on the object's own line.
                if (!(c is Transform))
                {
                    _out.WriteLine("  " + c.GetType().Name + ": " + Values(c));
                }
            }
        }

        private static string Values(Component c)
        {
            StringBuilder text = new StringBuilder();
            foreach (MemberInfo member in c.GetType().GetMembers(BindingFlags.Instance | BindingFlags.Public))
            {
                object value;
                // Members declared on Component or UnityEngine.Object, such as gameObject,
                // transform and name, are skipped. Members of in-between base classes like
                // Behaviour still print.
                if (member.DeclaringType == typeof(Component) || member.DeclaringType == typeof(UnityEngine.Object))
                {
                    continue;
                }
                // Public fields are read directly. Only readable properties without index
                // parameters are read. Methods, events and other members fall to the final
                // continue.
                if (member is FieldInfo field)
                {
                    value = field.GetValue(c);
                }
                else if (member is PropertyInfo property && property.CanRead && property.GetIndexParameters().Length == 0)
                {
                    // A property whose getter throws is left out rather than stopping the
                    // printout.
                    try
                    {
                        value = property.GetValue(c);
                    }
                    catch (TargetInvocationException)
                    {
                        continue;
                    }
                }
                else
                {
                    continue;
                }
                text.Append(member.Name).Append('=').Append(Format(value)).Append(' ');
            }
            return text.ToString().TrimEnd();
        }

        private static string Format(object value)
        {
            // The overloaded Unity == reports a destroyed object as null, so such an object prints
            // "null" instead of throwing on o.name.
            if (value is UnityEngine.Object o)
            {
                return o == null ? "null" : o.name;
            }
            if (value is string s)
            {
                // Quotes make an empty string visible as "".
                return "\"" + s + "\"";
            }
            if (value is IList list)
            {
                StringBuilder items = new StringBuilder("[");
                foreach (object item in list)
                {
                    // Once "[" is followed by an item, the builder is longer than 1, so ", " is
                    // written only between items. Items are formatted recursively.
                    items.Append(items.Length > 1 ? ", " : string.Empty).Append(Format(item));
                }
                return items.Append(']').ToString();
            }
            if (value is float f)
            {
                // Floats keep up to three decimals with a dot, so 1.23456 prints "1.235" and 2
                // prints "2".
                return f.ToString("0.###", CultureInfo.InvariantCulture);
            }
            return value == null ? "null" : value.ToString();
        }
    }
}
