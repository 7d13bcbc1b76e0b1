// The start: does Unity's part. It loads Menu, then reads commands from standard input; after each
// it runs one frame (or a wait's frames) and prints what changed on screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

const float step = 0.1f;
Scenes.Register();
Dictionary<GameObject, (bool, string)> before = Screen();
SceneManager.LoadScene("Menu");
Engine.Frame(step);
Print(before);

string line;
while ((line = Console.ReadLine()) != null)
{
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (words.Length == 0) continue;
    before = Screen();
    int frames = 1;
    try
    {
        switch (words[0])
        {
            case "load": SceneManager.LoadScene(words[1]); break;
            case "key": Engine.Press(Enum.Parse<KeyCode>(words[1])); break;
            case "wait": frames = (int)Math.Round(Number(words[1]) / step); break;
            case "move": GameObject.Find(words[1]).transform.position = new Vector3(Number(words[2]), Number(words[3]), Number(words[4])); break;
            default: Call(words); break;
        }
        for (int i = 0; i < frames; i++) Engine.Frame(step);
    }
    catch (Exception e)
    {
        Console.WriteLine("error: " + e.Message);
    }
    Print(before);
}

static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

// A button or a scene's event: the named active object's public method, its arguments turned into
// the parameter types.
static void Call(string[] words)
{
    MonoBehaviour target = GameObject.Find(words[0]).GetComponent<MonoBehaviour>();
    MethodInfo method = target.GetType().GetMethods().First(m => m.Name == words[1] && m.GetParameters().Length == words.Length - 2);
    object[] args = method.GetParameters().Select((p, i) => p.ParameterType.IsEnum
        ? Enum.Parse(p.ParameterType, words[i + 2])
        : Convert.ChangeType(words[i + 2], p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
    method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
}

static Dictionary<GameObject, (bool, string)> Screen() =>
    Engine.Objects.ToDictionary(o => o, o => (o.activeSelf, o.GetComponent<Text>()?.text ?? ""));

// +name and -name for objects turned on or off, name: text for each Text whose text changed; a new
// scene's objects count as off and empty before.
static void Print(Dictionary<GameObject, (bool, string)> before)
{
    foreach (KeyValuePair<GameObject, (bool active, string text)> now in Screen())
    {
        (bool active, string text) was = before.TryGetValue(now.Key, out (bool, string) seen) ? seen : (false, "");
        if (now.Value.active != was.active) Console.WriteLine((now.Value.active ? "+" : "-") + now.Key.name);
        if (now.Value.text != was.text) Console.WriteLine(now.Key.name + ": " + now.Value.text);
    }
}
