using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine and APIService keep static state.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts in a new scene, as the game sets it up: the GALLENIAUtil and Player objects that the scripts
/// find by name, a device that has had no call, on a phone (not the editor), and the console read back.
/// </summary>
public abstract class SceneTest
{
    protected readonly PlayerAttackComponent player;
    private readonly StringWriter console = new StringWriter();

    protected SceneTest()
    {
        // Clears the previous test's scene, so Find cannot return a stale GALLENIAUtil or Player.
        foreach (UnityEngine.Object obj in UnityEngine.Object.FindObjectsOfType(typeof(UnityEngine.Object)))
            UnityEngine.Object.Destroy(obj);
        AndroidJavaObject.calls.Clear();
        AndroidJavaObject.answers.Clear();
        Application.isEditor = false;
        // Each test gets a new writer, so printed() sees only this test's output.
        Console.SetOut(console);
        new GameObject("GALLENIAUtil").AddComponent<GALLENIAUtil>();
        player = new GameObject("Player").AddComponent<PlayerAttackComponent>();
        player.nickName = "Brawler";
    }

    /// <summary>The arguments of each call the device got for that method.</summary>
    protected static object[][] sent(string method)
    {
        return AndroidJavaObject.calls.Where(call => call.method == method).Select(call => call.args).ToArray();
    }

    protected string[] printed()
    {
        // Dropping empty entries removes the blank piece after the final newline.
        return console.ToString().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries);
    }
}
