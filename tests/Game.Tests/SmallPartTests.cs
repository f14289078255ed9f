/*
 * Integration tests that drive a running game through a scripted harness: Game.Start loads a scene
 * or runs commands, Game.Place spawns prefabs, Game.Then advances time or sends input and returns
 * a log, and Game.Find looks up scene objects. Each test checks scene objects and static fields
 * after each step. Static fields such as RoundController.RoundCounter, UpgradeShop.dollars and
 * GameVersion.GameVersionString carry over between tests, so a test sets the ones it depends on
 * before starting.
 */
using System.Linq;
using Photon.Chat.Demo;
using Photon.Pun;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SmallPartTests
{
    /// <summary>
    /// Scans the scene again on every call, so call it after each step rather than keeping the
    /// result.
    /// </summary>
    static GameObject[] With<T>() where T : Component => Engine.SceneObjects.Where(g => g.GetComponent<T>() != null).ToArray();

    [Fact]
    public void DestroyHelpersRemoveTheirObjectsOnTime()
    {
        Game.Start(Game.Hedge);
        var explosion = Game.Place("Explosion", new Vector3(20, 0, 30));
        var tack = Game.Place("Tack", new Vector3(-20, 3, 30));
        var spikes = Game.Place("RoadSpikes", new Vector3(20, 0, 0));
        var engineer = Game.Place("Engineer", new Vector3(15, 0, 10));
        Game.Then("wait 0.1");
        // Null checks use Unity's overloaded equality, which treats destroyed objects as null. The
        // tack is still there at 0.1 s and gone by 0.2 s.
        Assert.True(tack != null);
        Game.Then("wait 0.1");
        Assert.True(tack == null);
        Game.Then("wait 4.7");
        // Total elapsed is 4.9 s here and 5.1 s after the next wait, so the explosion's lifetime
        // falls between the two.
        Assert.True(explosion != null);
        Game.Then("wait 0.2");
        Assert.True(explosion == null);
        Assert.True(spikes != null);
        Assert.NotEmpty(With<Sentry>());
        Game.Then("hold W 4"); // the bloon reaches EndPoint: round 2 starts
        Assert.Equal(2, RoundController.RoundCounter);
        // The spikes last only until the round changes.
        Assert.True(spikes == null);
        // Destroying the engineer must also remove every sentry it placed.
        Object.Destroy(engineer);
        Game.Then("wait 0.1");
        Assert.Empty(With<Sentry>());
    }

    [Fact]
    public void PropellerSpinsMoabTurnsToTheCameraAndTheSunIsShared()
    {
        // Zeroing the global first means the equality below holds only if the game copied the
        // light direction into it.
        Shader.SetGlobalVector("_SunDirection", new Vector4(0, 0, 0, 0));
        Game.Start(Game.Hedge); // round 1's tower is an Ace
        UpgradeShop.dollars = 2000;
        Game.Then("key E", "click UpgradeShop.UpgradeMOAB", "key E");
        var light = Game.Find("Directional Light").transform.forward;
        var sun = Shader.GetGlobalVector("_SunDirection");
        Assert.Equal(new[] { light.x, light.y, light.z }, new[] { sun.x, sun.y, sun.z });

        var propeller = Game.Find("Propeller").transform;
        var before = propeller.localRotation;
        Game.Find("BloonCam").transform.rotation = Quaternion.Euler(0, 90, 0); // the user looks to the right
        Game.Then("wait 0.1");
        // Inverse(before) times the current rotation gives the turn relative to the start, here 80
        // degrees in 0.1 s.
        Assert.Equal(80f, (Quaternion.Inverse(before) * propeller.localRotation).eulerAngles.z, 1);

        var moab = Game.Find("moab");
        Assert.True(moab.activeInHierarchy);
        Game.Then("wait 1");
        // yaw 90 like the camera, no pitch or roll
        Assert.True(Vector3.Distance(moab.transform.forward, Vector3.right) < 0.01f && Vector3.Distance(moab.transform.up, Vector3.up) < 0.01f);
    }

    [Fact]
    public void MenuAndLevelHelpersSetUpTheGame()
    {
        // Cleared so that the assertion proves startup sets the version.
        GameVersion.GameVersionString = null;
        Game.Start("wait 0.1");
        Assert.Equal("1.2.1", GameVersion.GameVersionString);
        // Layers 12 and 13 collide in the menu but ignore each other and themselves once the level
        // loads.
        Assert.False(Physics.GetIgnoreLayerCollision(12, 13));
        var sounds = Game.Find("Sounds");
        Game.Then(Game.Hedge);
        // Single throws if a second Sounds object appears, and Same shows the menu's object
        // survived the scene change.
        Assert.Same(sounds, Engine.SceneObjects.Single(g => g.name == "Sounds"));
        Assert.True(Physics.GetIgnoreLayerCollision(12, 13) && Physics.GetIgnoreLayerCollision(12, 12) && Physics.GetIgnoreLayerCollision(13, 13));

        // the arctic-wind glue next to the bloon halves its speed
        var glue = Game.Place("MonkeyGlue", new Vector3(0, 0, 2));
        var log = Game.Then("wait 0.1");
        // The returned log is searched for exceptions raised during the step.
        Assert.DoesNotContain("Exception", log);
        Assert.True(glue.GetComponent<ArcticWind>().isGlue);
        Assert.Equal("glue", PlayerMove.slowingReason);
        Assert.Equal(PlayerMove.playerMaxSpeed / 2, PlayerMove.playerSpeed);
    }

    [Fact]
    public void ShowcaseStepsWrapsAndReplacesEffects()
    {
        Game.Start("scene EffectShowcase", "wait 0.1");
        var first = With<csDestroyEffect>().Single();
        Assert.Equal("Effect01(Clone)", first.name);
        Assert.Equal(-0.5f, first.transform.position.z, 3); // 0.1 back a frame
        Assert.True(first.GetComponent<Animation>().isPlaying);

        // Pressing Z on effect 1 wraps back to the last effect, 52.
        Assert.Contains("EffectLabel: 52:Effect52", Game.Then("key Z", "show"));
        Assert.True(first == null);
        Assert.Equal("Effect52(Clone)", With<csDestroyEffect>().Single().name);
        Assert.Contains("EffectLabel: 1:Effect01", Game.Then("key X", "show"));
        Assert.Contains("EffectLabel: 2:Effect02", Game.Then("key X", "show"));
        var second = With<csDestroyEffect>().Single();
        // C spawns a new instance of the current effect, so the label stays the same and the old
        // instance is destroyed.
        Assert.Contains("EffectLabel: 2:Effect02", Game.Then("key C", "show"));
        Assert.True(second == null);
        Assert.Equal("Effect02(Clone)", With<csDestroyEffect>().Single().name);
    }

    [Fact]
    public void ChannelLabelsShowTheirChannelAndTheAppIdWarningClears()
    {
        // The warning shows while no chat app id is set.
        Assert.Contains("Description: <Color=Red>WARNING:</Color>", Game.Start("scene ChatDemo", "show"));
        Assert.Contains("CurrentChannelText: General", Game.Then("click ChannelSelector.OnPointerClick General", "show"));
        Game.Then("click ChannelSelector.OnPointerClick Region");
        Assert.Equal("Region", Game.Find("ChatPanel").GetComponent<ChatGui>().selectedChannelName);
        Assert.Equal("Region", Game.Find("CurrentChannelText").GetComponent<Text>().text);

        // Setting the id makes the description clear itself on a later update.
        PhotonNetwork.PhotonServerSettings.AppSettings.AppIdChat = "chat-app";
        Game.Then("wait 0.1");
        Assert.Equal("", Game.Find("Description").GetComponent<Text>().text);
    }
}
