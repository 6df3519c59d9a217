/*
 * Holds the shared test helpers and tests of the notification center and the game-time delay.
 * Moves runs a script line by line through Commands, in order, and UI looks up the current
 * mini-game UI. The delay test builds the prepare-gift scene first and changes Time.timeScale
 * between runs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The engine stand-in is one scene for the whole process.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Plays typed input, as the start reads it.</summary>
static class Moves
{
    public static void Play(string moves)
    {
        foreach (string line in moves.Split('\n'))
        {
            Commands.Run(line);
        }
    }

    /// <summary>
    /// Invariant formatting keeps a period as the decimal mark in every culture, so a point such as
    /// (1.5,-0.5) reaches the parser as "click 1.5 -0.5".
    /// </summary>
    public static void Click(Vector3 at) => Commands.Run(FormattableString.Invariant($"click {at.x} {at.y}"));

    /// <summary>
    /// The lookup runs on each access, so after a rebuild it finds that scene's UI.
    /// </summary>
    public static UI_SmallGame UI => UnityEngine.Object.FindObjectOfType<UI_SmallGame>();
}

public class SharedTests
{
    [Fact]
    public void APostReachesOnlyItsNamesObserversUntilTheyAreRemoved()
    {
        MyNotificationCenter center = MyNotificationCenter.GetInstance();
        var heard = new List<string>();
        EventListenerDelegate a = evt => heard.Add("a " + evt.name);
        EventListenerDelegate b = evt => heard.Add("b " + evt.name);
        center.RegisterObserver("Test_A", a);
        center.RegisterObserver("Test_B", b);
        center.PostNotification(new NotifyEvent("Test_A", null));
        center.RemoveObserver("Test_A", a);
        // Test_A is posted again after its observer is removed, so "a" must appear only once.
        center.PostNotification(new NotifyEvent("Test_A", null));
        center.PostNotification(new NotifyEvent("Test_B", null));
        // Removing b leaves no test observer on the shared center.
        center.RemoveObserver("Test_B", b);
        Assert.Equal(new[] { "a Test_A", "b Test_B" }, heard);
    }

    [Fact]
    public void DoThisWaitsInGameTime()
    {
        Scenes.Build("prepare-gift");
        bool done = false;
        Singleton<WaitToDoSomething>.Instance.DoThis(1, () => done = true);
        // At time scale 0, two seconds of running must not fire the 1 s delay.
        Time.timeScale = 0;
        Engine.Run(2);
        Assert.False(done);
        Time.timeScale = 1;
        Engine.Run(0.9f);
        Assert.False(done);
        // At scale 1, 0.9 s is short of the delay, and 0.2 s more brings the total to 1.1 s.
        Engine.Run(0.2f);
        Assert.True(done);
    }
}
