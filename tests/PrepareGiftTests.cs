/*
 * Drives the prepare-gift mini-game through typed move scripts and checks where pieces end up and
 * what appears. Each test calls Start, which builds a fresh scene, runs one frame and returns the
 * new manager, so a reference taken before a later Start points at the old scene. The scripts
 * chain: Cradle plays Tips and then the two bed pieces, and the lamp test plays Cradle, waits 2 s,
 * then plays Lamp. A drag moves from its first point to its second, and each wait gives a
 * placement time to finish before the next drag.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PrepareGiftTests
{
    // Three pieces onto their tips, then the quilt and the pillow onto the bed.
    const string Tips = "drag -6 0 1.5 1\nwait 0.6\ndrag -6 0 3 1.5\nwait 0.6\ndrag -6 0 4.5 1\nwait 0.6";
    const string Cradle = Tips + "\ndrag -6 2 2 -0.5\nwait 1\ndrag -6 -2 4 -0.5\nwait 1";
    /// <summary>
    /// All three drags start at (5,0) and end at different heights on x = -3, so this only works
    /// after Cradle plus its 2 s wait.
    /// </summary>
    const string Lamp = "drag 5 0 -3 2\nwait 0.6\ndrag 5 0 -3 -1\nwait 0.6\ndrag 5 0 -3 3\nwait 0.6";

    static Manager_PrepareGift Start()
    {
        Scenes.Build("prepare-gift");
        Engine.Frame();
        return Manager_PrepareGift.Instance();
    }

    [Fact]
    public void BuildingTheCradleBringsTheToyParts()
    {
        Manager_PrepareGift manager = Start();
        // Right after the drop the piece sits at (1.5,1) while the next piece stays hidden until
        // the 0.6 s wait has run.
        Moves.Play("drag -6 0 1.5 1");
        Assert.Equal(new Vector2(1.5f, 1), (Vector2)manager.components[0].transform.position);
        Assert.False(manager.components[1].activeSelf);
        Moves.Play("wait 0.6");
        Assert.True(manager.components[1].activeSelf);

        // A piece without a tip, once taken, is hinted at its place on the bed.
        Start();
        Moves.Play(Tips + "\nclick -6 2");
        // The click at (-6,2) takes the first bed piece, so the hint moves to that piece's drop
        // point from Cradle.
        Assert.Equal(new Vector2(2, -0.5f), (Vector2)Singleton<Tips_Touch>.Instance.click.transform.position);

        manager = Start();
        Moves.Play(Cradle);
        Assert.Equal(new Vector2(4, -0.5f), (Vector2)manager.bedScak[1].transform.position);
        Assert.True(Moves.UI.efLight.activeSelf);
        // Unity's overloaded == reports the holder as null once it is destroyed, which happens
        // within the next 2 s.
        Assert.True(manager.bedHolder != null);
        Moves.Play("wait 2");
        Assert.True(manager.bedHolder == null);
        Assert.True(manager.toyComponents[0].activeSelf && manager.toyComponents[1].activeSelf);
        Assert.False(manager.toyComponents[2].activeSelf);
    }

    [Fact]
    public void BuildingTheLampEndsInSuccess()
    {
        Manager_PrepareGift manager = Start();
        // The lights are read from the third toy part before the script runs, while that part is
        // still hidden.
        GameObject[] lights = manager.toyComponents[2].GetComponent<FogToy_PrepareGift>().lampLidLights;
        Moves.Play(Cradle + "\nwait 2\n" + Lamp);
        Assert.True(lights[0].activeSelf && lights[1].activeSelf);
        Assert.True(Moves.UI.efLight.activeSelf);
        Assert.False(Moves.UI.successPanel.activeSelf);
        Moves.Play("wait 2");
        Assert.True(Moves.UI.successPanel.activeSelf);
    }

    [Fact]
    public void APieceOrPartDroppedAwayGoesBackAndCanBeTakenAgain()
    {
        Manager_PrepareGift manager = Start();
        // Dropping at (0,-3), away from every tip, sends the piece back to its start within 0.5 s.
        Moves.Play("drag -6 0 0 -3\nwait 0.5");
        Assert.Equal(new Vector2(-6, 0), (Vector2)manager.components[0].transform.position);
        Moves.Play("drag -6 0 1.5 1");
        Assert.Equal(new Vector2(1.5f, 1), (Vector2)manager.components[0].transform.position);

        manager = Start();
        Moves.Play(Cradle + "\nwait 2\ndrag 5 0 0 -3\nwait 0.5");
        Assert.Equal(new Vector2(5, 0), (Vector2)manager.toyComponents[1].transform.position);
        Moves.Play("drag 5 0 -3 2");
        Assert.Equal(new Vector2(-3, 2), (Vector2)manager.toyComponents[1].transform.position);
    }

    [Fact]
    public void AClickOverTheUIPicksNothingUp()
    {
        Manager_PrepareGift manager = Start();
        GameObject button = new GameObject("按钮");
        button.transform.position = new Vector2(-6, 0);
        // A 2x2 Image covers the first piece's spot, so the drag below starts over UI.
        button.AddComponent<Image>().size = new Vector2(2, 2);
        Moves.Play("drag -6 0 1.5 1\nwait 0.6");
        Assert.Equal(new Vector2(-6, 0), (Vector2)manager.components[0].transform.position);
        Assert.False(manager.components[1].activeSelf);
    }
}
