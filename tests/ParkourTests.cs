/*
 * Runs the parkour scene and checks what happens during a run: obstacles spawning and being
 * removed, the camera following the pill, lane switching on clicks, stars, obstacles and the
 * protective ring, death and replay, and the ten-second win. Start writes the isEatPill pref
 * before building the scene and runs one frame, and then returns the manager. Ahead places copies
 * of prefabs on the pill's lane, so a test decides exactly what the pill meets and when.
 * Engine.Run advances game time by the given number of seconds.
 */
using DragonBones;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ParkourTests
{
    static Manager_Parkour Start(string isEatPill = "false")
    {
        // The ten-second win test passes "true" here and expects "false" to be stored after the
        // win.
        PlayerPrefs.SetString("isEatPill", isEatPill);
        Scenes.Build("parkour");
        Engine.Frame();
        return Manager_Parkour.Instance();
    }

    /// <summary>A copy of the prefab on the pill's lane, that many units ahead of it.</summary>
    static GameObject Ahead(Manager_Parkour manager, GameObject prefab, float distance)
    {
        GameObject obj = Object.Instantiate(prefab);
        obj.transform.SetParent(manager.barrierHolder, false);
        // The position is set after parenting. The setter stores the position relative to
        // barrierHolder, so the copy lands at the pill's x + distance, whatever the holder's own
        // position is.
        obj.transform.position = manager.playerObj.transform.position + new Vector3(distance, 0, 0);
        return obj;
    }

    /// <summary>
    /// Returns the x of every child carrying that tag. Each child must also sit within 0.3 of y =
    /// ±1.7; for example, 1.5 or -1.9 pass and 1.3 fails.
    /// </summary>
    static float[] ObstaclesX(Manager_Parkour manager)
    {
        var xs = new System.Collections.Generic.List<float>();
        for (int i = 0; i < manager.barrierHolder.childCount; i++)
        {
            Transform t = manager.barrierHolder.GetChild(i);
            if (t.tag == "障碍物")
            {
                Assert.Equal(1.7f, Mathf.Abs(t.position.y), 0.3f);
                xs.Add(t.position.x);
            }
        }
        return xs.ToArray();
    }

    static Player_Parkour Pill(Manager_Parkour manager) => manager.playerObj.GetComponent<Player_Parkour>();

    [Fact]
    public void ThePillRunsFasterWithTheCameraMapsAndObstacles()
    {
        Manager_Parkour manager = Start();
        // Obstacles start 12 units apart, from 11 to 59. After 4.1 s the one at 11 has been
        // removed, and new ones run on in steps of 12 up to 119.
        Assert.Equal(new[] { 11f, 23, 35, 47, 59 }, ObstaclesX(manager));
        Engine.Run(4.1f);
        Assert.Equal(new[] { 23f, 35, 47, 59, 71, 83, 95, 107, 119 }, ObstaclesX(manager));
        Engine.Run(3);
        // The pill has run for 7.1 s in all (4.1 + 3), and the timer shows only the whole seconds,
        // 7. Its speed must lie between 8 and fastSpeed by then.
        Assert.Equal("7", manager.timeText.text);
        Assert.True(Pill(manager).moveSpeed > 8 && Pill(manager).moveSpeed < manager.fastSpeed);
        // The camera keeps 6 units ahead of the pill in x, compared to 3 decimal places.
        Assert.Equal(manager.playerObj.transform.position.x + 6, manager.camera.transform.position.x, 3);
        Assert.Equal(3, manager.mapHolder.childCount);
        Assert.True(manager.mapHolder.GetChild(0).position.x > 0);
    }

    [Fact]
    public void AClickOnTheTouchAreaSwitchesLanesButNotOverTheUI()
    {
        Manager_Parkour manager = Start();
        // The click at (0, 5) must not move the pill; only the clicks at (0, 0) and (3, -2) switch
        // it, first to y -1.7 and then to 1.7.
        Moves.Play("click 0 0");
        Assert.Equal(-1.7f, manager.playerObj.transform.position.y);
        Moves.Play("click 0 5");
        Assert.Equal(-1.7f, manager.playerObj.transform.position.y);
        Moves.Play("click 3 -2");
        Assert.Equal(1.7f, manager.playerObj.transform.position.y);
    }

    [Fact]
    public void AStarMetIsCounted()
    {
        Manager_Parkour manager = Start();
        GameObject star = Ahead(manager, manager.starPrefab, 2);
        Engine.Run(0.5f);
        Assert.True(star == null);
        Assert.Equal("1", manager.starNumText.text);
    }

    [Fact]
    public void AnObstacleCostsALifeAndARingTakesExactlyOneHit()
    {
        Manager_Parkour manager = Start();
        // Lives start at 6, since one hit with no ring leaves "5".
        Ahead(manager, manager.barrierPrefabs[0].pref, 2);
        Engine.Run(0.5f);
        Assert.Equal("5", manager.chanceText.text);
        Assert.Equal("Hit", Pill(manager).playerAnim_Pill.animation.lastAnimationName);

        manager = Start();
        // The ring 1 unit ahead is picked up and hangs under the pill. The obstacle at 3 is then
        // absorbed with no life lost and the ring destroyed, while the one at 9 still costs a
        // life.
        GameObject ring = Ahead(manager, manager.protectRing, 1);
        Ahead(manager, manager.barrierPrefabs[0].pref, 3);
        Ahead(manager, manager.barrierPrefabs[0].pref, 9);
        Engine.Run(0.5f);
        Assert.Equal(manager.playerObj.transform, ring.transform.parent);
        Assert.Equal("6", manager.chanceText.text);
        Engine.Run(0.5f);
        Assert.True(ring == null);
        Engine.Run(0.5f);
        Assert.Equal("5", manager.chanceText.text);
    }

    [Fact]
    public void DeathShowsTheReplayPopupAndReplayRunsANewPill()
    {
        Manager_Parkour manager = Start();
        // With one life left, the first hit kills.
        manager.chance = 1;
        Ahead(manager, manager.barrierPrefabs[0].pref, 2);
        Engine.Run(0.5f);
        Assert.Equal("Die", Pill(manager).playerAnim_Pill.animation.lastAnimationName);
        Vector3 diedAt = manager.playerObj.transform.position;
        Engine.Run(1);
        Assert.True(manager.playerObj == null);
        Assert.True(manager.camera.GetComponent<CameraFollow_Parkour>() == null);
        Engine.Run(1.5f);
        Assert.True(manager.replyPopup.activeSelf);
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(0, manager.barrierHolder.childCount + manager.mapHolder.childCount);
        // After the death both holders are emptied and time is stopped, and the object with that
        // name stands where the pill died.
        Assert.Equal(diedAt, Engine.FindAll<Transform>().Find(t => t.name == "爆炸").position);

        Moves.Play("replay");
        Assert.False(manager.replyPopup.activeSelf);
        // Replay gives 3 lives, not the 6 of a fresh start, resets the timer and puts the first
        // map back at x 0.
        Assert.Equal("3", manager.chanceText.text);
        Assert.Equal("0", manager.timeText.text);
        Assert.Equal(0, manager.mapHolder.GetChild(0).position.x);
        Engine.Run(1);
        Assert.True(manager.playerObj.transform.position.x > -6);
        Assert.Equal(manager.playerObj.transform.position.x + 6, manager.camera.transform.position.x, 3);
    }

    [Fact]
    public void LivingTenSecondsWinsOnlyAfterEatingThePill()
    {
        Manager_Parkour manager = Start("true");
        // With 100 lives no hit can end the run early, so only the clock matters: the win comes
        // between 9.8 and 10.3 s, and a run without the pill gets no win by 10.5 s.
        manager.chance = 100;
        Engine.Run(9.8f);
        Assert.False(Moves.UI.successPanel.activeSelf);
        Engine.Run(0.5f);
        Assert.True(Moves.UI.successPanel.activeSelf);
        Assert.Equal("false", PlayerPrefs.GetString("isEatPill"));

        manager = Start();
        manager.chance = 100;
        Engine.Run(10.5f);
        Assert.False(Moves.UI.successPanel.activeSelf);
    }
}
