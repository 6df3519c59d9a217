/*
 * Plays the look-after-baby scene through scripted pointer moves and checks each stage in turn:
 * making the formula, feeding the baby, swatting the mosquitoes and putting on the diaper. Every
 * test builds the scene again with Start and then feeds move strings to Moves.Play, one command
 * per line. The constants below chain the formula steps, so a later stage is reached by replaying
 * the earlier ones first. The assertions read the last animation an armature played, whether
 * objects are active, whether destroyed objects compare equal to null, and whether efLight or the
 * success panel shows.
 */
using System.Linq;
using DragonBones;
using UnityEngine;
using Xunit;

public class LookAfterBabyTests
{
    // The water poured into the milk bottle, then the scoop: powder, bottle, lid, bottle.
    const string Water = "drag 0 -1.5 -3 -1.5\nwait 1.2";
    const string ScoopRest = "wait 1\ndrag 3 0 -3 -1.5\nwait 1.5\ndrag 3 0 3 -1.5\nwait 1\ndrag -3 0 -3 -1.5\nwait 2.5\nclick -3 -1.5\nwait 3.5";
    /// <summary>
    /// The first scoop drag sits between Water and ScoopRest, so
    /// AnItemDroppedAwayGoesBackAndCanBeTakenAgain can play the two halves separately and make its
    /// own moves in between.
    /// </summary>
    const string Formula = Water + "\ndrag 5 -1.5 3 -1.5\n" + ScoopRest;
    /// <summary>
    /// Used only after Formula: the milk is dragged to the baby, and the 2.2 s wait lets the
    /// feeding end, which is when the mosquitoes come.
    /// </summary>
    const string Feed = "drag 4 -2 -2 0.5\nwait 2.2";

    static TakeCareBaby_Manager Start()
    {
        Scenes.Build("look-after-baby");
        // One frame runs before the lookup, so the scene's scripts have had a frame before any
        // test acts.
        Engine.Frame();
        return Object.FindObjectOfType<TakeCareBaby_Manager>();
    }

    /// <summary>
    /// Reads the armature on the object itself; an object without a UnityArmatureComponent throws
    /// here.
    /// </summary>
    static string Playing(GameObject go) => go.GetComponent<UnityArmatureComponent>().animation.lastAnimationName;

    /// <summary>
    /// Taps each mosquito once at its current position. Two taps kill a mosquito, so callers call
    /// this twice with a wait between.
    /// </summary>
    static void SwatAll(TakeCareBaby_Manager stages)
    {
        foreach (GameObject mosquito in stages.mosquitoes)
        {
            Moves.Click(mosquito.transform.position);
        }
    }

    [Fact]
    public void MakingTheFormulaPostsNextGame()
    {
        Start();
        Manager_LookAfterBaby manager = Manager_LookAfterBaby.Instance();
        GameObject bottle = manager.fillPowerItems[0], powder = manager.fillPowerItems[2];
        Moves.Play("drag 0 -1.5 -3 -1.5");
        Assert.Equal("Stp2", Playing(bottle));
        Assert.False(powder.activeSelf);
        Moves.Play("wait 1.2");
        Assert.True(powder.activeSelf && manager.scoop.activeSelf);
        Moves.Play("drag 5 -1.5 3 -1.5");
        Assert.Equal("Powdered_milk", Playing(powder));
        Moves.Play("wait 1\ndrag 3 0 -3 -1.5");
        Assert.Equal("Stp3", Playing(bottle));
        Moves.Play("wait 1.5\ndrag 3 0 3 -1.5");
        Assert.Equal("Cover_the_lid", Playing(powder));
        // This splits ScoopRest's 2.5 s wait into 1.2 + 1.3, so the bottle's Stp4 can be checked
        // in between; efLight then has to appear within 1 s of the click.
        Moves.Play("wait 1\ndrag -3 0 -3 -1.5\nwait 1.2");
        Assert.Equal("Stp4", Playing(bottle));
        Moves.Play("wait 1.3\nclick -3 -1.5");
        Assert.Equal("Stp5", Playing(bottle));
        Assert.False(Moves.UI.efLight.activeSelf);
        Moves.Play("wait 1");
        Assert.True(Moves.UI.efLight.activeSelf);
    }

    [Fact]
    public void EachNextGameSwapsTheStageAndTheLastEndsInSuccess()
    {
        TakeCareBaby_Manager stages = Start();
        // The stage list is copied first, because stages are destroyed as the game moves on.
        GameObject[] games = stages.objGames.ToArray();
        for (int i = 1; i < games.Length; i++)
        {
            MyNotificationCenter.GetInstance().PostNotification(new NotifyEvent("Next_Game", null));
            Engine.Frame();
            Assert.True(Moves.UI.efLight.activeSelf);
            // One frame after the post, efLight is on, the old stage still exists and the next is
            // not active yet; 2 s later the old stage is destroyed and the next is shown.
            Assert.True(games[i - 1] != null && !games[i].activeSelf);
            Engine.Run(2);
            Assert.True(games[i - 1] == null && games[i].activeSelf);
        }
        // No frame runs after the last post, so the success panel must show within
        // PostNotification itself.
        MyNotificationCenter.GetInstance().PostNotification(new NotifyEvent("Next_Game", null));
        Assert.True(Moves.UI.successPanel.activeSelf);
    }

    [Fact]
    public void FeedingTheBabyBringsTheMosquitoes()
    {
        TakeCareBaby_Manager stages = Start();
        Moves.Play(Formula);
        TakeCareBaby_Milk milk = Object.FindObjectOfType<TakeCareBaby_Milk>();
        Moves.Play("drag 4 -2 -2 0.5");
        Assert.Equal("Feed", milk.baby.animation.lastAnimationName);
        Assert.Equal("Drink", milk.bone.animation.lastAnimationName);
        // The mosquitoes stay hidden while the baby drinks, and they all appear only after the 2.2
        // s wait.
        Assert.False(stages.mosquitoes[0].activeSelf);
        Moves.Play("wait 2.2");
        Assert.Equal("Sleep", milk.baby.animation.lastAnimationName);
        Assert.True(stages.mosquitoes.All(m => m.activeSelf));
    }

    [Fact]
    public void TwoTapsKillAMosquitoAndTheLastDeathEndsTheStage()
    {
        TakeCareBaby_Manager stages = Start();
        Moves.Play(Formula + "\n" + Feed);
        GameObject first = stages.mosquitoes[0];
        Vector3 before = first.transform.position;
        Moves.Play("wait 0.5");
        // After 0.5 s the first mosquito has moved, so each tap below aims at its position at that
        // moment.
        Assert.NotEqual(before, first.transform.position);
        SwatAll(stages);
        Assert.Contains(Playing(first), new[] { "Hit", "Hit2" });
        Moves.Play("wait 0.6");
        // The first round of taps destroys nothing, even after 0.6 s.
        Assert.True(stages.mosquitoes.All(m => m != null));
        SwatAll(stages);
        Assert.Equal("Die", Playing(first));
        Assert.False(Moves.UI.efLight.activeSelf);
        Moves.Play("wait 0.9");
        // Die plays on the second tap; within 0.9 s every mosquito is destroyed and efLight comes
        // on, and 2 s later stage index 2 is active.
        Assert.True(stages.mosquitoes.All(m => m == null));
        Assert.True(Moves.UI.efLight.activeSelf);
        Moves.Play("wait 2");
        Assert.True(stages.objGames[2].activeSelf);
    }

    [Fact]
    public void PuttingOnTheDiaperEndsTheGameInSuccess()
    {
        TakeCareBaby_Manager stages = Start();
        Moves.Play(Formula + "\n" + Feed);
        SwatAll(stages);
        Moves.Play("wait 0.6");
        SwatAll(stages);
        // Waits the 0.9 s for the deaths plus the 2 s stage switch, so the diaper stage is up
        // before the drag.
        Moves.Play("wait 3");
        UnityArmatureComponent baby = Object.FindObjectOfType<TakeCareBaby_Diaper>().bone;
        Assert.False(Moves.UI.successPanel.activeSelf);
        Moves.Play("drag 5 -2 -2 -0.5");
        Assert.Equal("OpenStep1_Flish", baby.animation.lastAnimationName);
        Assert.True(Moves.UI.successPanel.activeSelf);
    }

    [Fact]
    public void AnItemDroppedAwayGoesBackAndCanBeTakenAgain()
    {
        Start();
        Manager_LookAfterBaby manager = Manager_LookAfterBaby.Instance();
        GameObject water = manager.fillPowerItems[1];
        // Dropping the item far from its target at (-6, 2) sends it back to where it started, (0,
        // -1.5), within 0.6 s; the normal Water move then uses it up.
        Moves.Play("drag 0 -1.5 -6 2\nwait 0.6");
        Assert.Equal(new Vector2(0, -1.5f), (Vector2)water.transform.position);
        Moves.Play(Water);
        Assert.True(water == null);

        // The scoop keeps its order: at step 1 (the powder) a drop on the bottle goes back.
        Item_LookAfterBaby scoop = manager.scoop.GetComponent<Item_LookAfterBaby>();
        Moves.Play("drag 5 -1.5 -3 -1.5\nwait 0.6");
        Assert.Equal(new Vector2(5, -1.5f), (Vector2)scoop.transform.position);
        // A drop on the bottle while the scoop is at step 1 neither advances stepScoop nor keeps
        // the scoop there.
        Assert.Equal(1, scoop.stepScoop);
        Moves.Play("drag 5 -1.5 3 -1.5");
        Assert.Equal(2, scoop.stepScoop);

        Moves.Play(ScoopRest);
        TakeCareBaby_Milk milk = Object.FindObjectOfType<TakeCareBaby_Milk>();
        // The milk dropped away at (6, 3) returns to (4, -2) and still works for Feed afterwards.
        Moves.Play("drag 4 -2 6 3");
        Assert.Equal(new Vector2(4, -2), (Vector2)milk.transform.position);
        Moves.Play(Feed);
        Assert.True(milk == null);
    }
}
