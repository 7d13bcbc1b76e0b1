using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts as the game does: fresh engine, the example's scenes, the Menu loaded and one
/// frame run. What the stand-ins print is kept for the test to read.
/// </summary>
public abstract class GameTest : IDisposable
{
    readonly TextWriter console = Console.Out;
    readonly StringWriter output = new StringWriter();

    protected GameTest()
    {
        Console.SetOut(output);
        StartMenu(null);
    }

    public void Dispose() => Console.SetOut(console);

    /// <summary>Starts again, with the Menu scene's fields changed before its first frame.</summary>
    protected static void StartMenu(Action<MenuManager> setUp)
    {
        Engine.Reset();
        AdsManager.BannerAtLeft = false;
        Scenes.Register();
        SceneManager.LoadScene("Menu");
        setUp?.Invoke(MenuManager.instance);
        Frames(1);
    }

    protected static void Load(string scene)
    {
        SceneManager.LoadScene(scene);
        Frames(1);
    }

    protected static void Frames(int count)
    {
        for (int i = 0; i < count; i++) Engine.Frame(0.1f);
    }

    protected static void Move(string name, float x, float y, float z) => GameObject.Find(name).transform.position = new Vector3(x, y, z);

    protected static string Text(string name) => GameObject.Find(name).GetComponent<Text>().text;

    protected static AdsManager Ads => AdsManager.Instance;

    protected static MYSceneManager Scene => MYSceneManager.instance;

    /// <summary>A private field of the script, for what the player sees of an ad view.</summary>
    protected static T Field<T>(object script, string name) =>
        (T)script.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(script);

    /// <summary>What was printed since the last call.</summary>
    protected string Printed()
    {
        string printed = output.ToString();
        output.GetStringBuilder().Clear();
        return printed;
    }

    protected static int Count(string text, string line) => text.Split(line).Length - 1;
}
