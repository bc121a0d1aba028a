using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts a fresh scene from the example's Stage.Build, on the stand-in's clock.</summary>
public class ShowTests
{
    /// <summary>
    /// Read fresh on every use, so it follows the scene built by the current test.
    /// </summary>
    static GameManager Game => GameManager.instance;

    /// <summary>Runs the show until the choice panel shows (29 s) and clicks a button, if one is named.</summary>
    static void Show(bool goodJoke, string button = null)
    {
        Stage.Build(goodJoke);
        // The run includes the frame at 29.0, where the choice panel appears, so a click made here
        // prints lines stamped 29.0.
        PlayerLoop.Run(29);
        if (button != null)
        {
            Stage.Click(button);
        }
    }

    static void Printed(params string[] lines)
    {
        foreach (string line in lines)
        {
            // Each expected line must equal a recorded line exactly, stamp included; the order of
            // the lines is not checked.
            Assert.Contains(line, PlayerLoop.Lines);
        }
    }

    [Fact]
    public void ShowOpensWithTheBotWalkingOnAndFallingIntoItsRagdoll()
    {
        Show(true);
        Printed("[0.0] ComedianBot(Clone) spawned", "[2.0] SoundManager plays Walking", "[2.0] ComedianBot(Clone) anim = 1",
            "[4.5] SoundManager stops Walking", "[4.5] ComedianBot(Clone) anim = 0", "[5.0] SoundManager plays Nokta", "[5.5] 3",
            "[12.0] SoundManager plays FunnyLaught", "[16.0] MainCamera hidden", "[16.0] SpectatorsCamera shown",
            "[18.0] SoundManager plays Clap", "[19.0] GeneralLight shown", "[29.0] UIChoose shown");
        // MyBot is the spawned ComedianBot(Clone), not the inactive template.
        GameObject bot = Game.MyBot;
        Assert.Equal(Game.ComedianBotEndPosition.transform.position, bot.GetComponent<UnityEngine.AI.NavMeshAgent>().destination);
        Assert.Equal(Quaternion.Euler(0f, 180f, 0f), bot.transform.rotation);
        // Child 1 is Ragdoll because Stage.Build adds Body first.
        Assert.All(bot.transform.GetChild(1).GetComponentsInChildren<Rigidbody>(), part => Assert.False(part.isKinematic));
        Assert.False(bot.GetComponent<Animator>().enabled);
    }

    /// <summary>
    /// A good joke is expected to drive spectators through the anim parameter and send off those
    /// with status 2. A bad joke drives them through status and sends off those with status 1.
    /// </summary>
    [Theory]
    [InlineData(true, "anim", 2)]
    [InlineData(false, "status", 1)]
    public void AudienceReactsAndItsWalkOutsLeaveAfterTheFight(bool goodJoke, string parameter, int walkOutStatus)
    {
        Show(goodJoke, "laugh");
        List<Spectator> audience = SpectatorManager.instance.SpectatorList;
        Assert.Equal(10, audience.Count);
        foreach (Spectator spectator in audience)
        {
            Assert.Contains(spectator.Status, new[] { 1, 2 });
            Assert.Equal(spectator.Status, spectator.SpectatorGameObject.GetComponent<Animator>().GetInteger(parameter));
        }
        // The lost list must hold exactly the walk-outs, in audience order.
        Assert.Equal(audience.Where(s => s.Status == walkOutStatus).Select(s => s.SpectatorGameObject), SpectatorManager.instance.LostSpecatators);
        PlayerLoop.Run(16);
        // By 45.0 every walk-out is hidden and every other spectator is still active.
        Assert.All(audience, s => Assert.Equal(s.Status != walkOutStatus, s.SpectatorGameObject.activeSelf));
        // After a bad joke the spotlight colour is never set, even though laugh was clicked.
        Assert.Equal(goodJoke ? Color.green : default, Game.SpotLight.color);
    }

    [Fact]
    public void LaughSwitchesToTheLaughCameraAndReturnsToIdle()
    {
        Show(true, "laugh");
        Assert.False(UIManager._instance.UIChoose.activeSelf);
        Assert.True(PlayerManager._instance.playerChoice);
        Assert.Equal(Color.green, Game.SpotLight.color);
        PlayerLoop.Run(16);
        Printed("[29.0] SoundManager plays Laugh", "[29.0] SpectatorsCamera hidden", "[29.0] PlayerCameraLaught shown",
            "[29.0] Player state = 2", "[31.0] Player state = 0", "[33.0] SoundManager plays LaughNormal", "[38.0] BGAnimation shown",
            "[38.0] GameManager state = 1", "[38.0] SoundManager plays Fighting", "[43.0] GameManager state = 0",
            "[43.0] SoundManager stops Fighting", "[43.0] BGAnimation hidden", "[44.0] PlayerCameraLaught hidden", "[44.0] SpectatorsCamera shown");
    }

    [Fact]
    public void ThrowLaunchesTheChairAtTheBot()
    {
        Show(true, "hit");
        Assert.False(PlayerManager._instance.playerChoice);
        Assert.Equal(Color.red, Game.SpotLight.color);
        PlayerLoop.Run(16);
        Printed("[29.0] UIChoose hidden", "[29.0] SpectatorsCamera hidden", "[29.0] PlayerCameraHit shown", "[31.0] Player state = 0",
            "[32.0] Chair shown", "[32.0] Player state = 1", "[33.0] SoundManager plays ThrowChair", "[33.1] Chair velocity (0, 0, 10)",
            "[38.0] GameManager state = 1", "[43.0] GameManager state = 0", "[44.0] PlayerCameraHit hidden", "[44.0] SpectatorsCamera shown");
    }

    /// <summary>
    /// Swapping in a projectile with no Rigidbody after the click makes the throw fail at launch
    /// time.
    /// </summary>
    [Fact]
    public void ProjectileWithoutRigidbodyIsNeverLaunched()
    {
        Show(true, "hit");
        PlayerManager._instance.projectilePrefab = new GameObject("Plate");
        // Run(29) left the next frame at 29.1, so this covers 29.1 through 33.2. The throw retries
        // and logs an error on each frame from 33.1, giving exactly two errors.
        PlayerLoop.Run(4.2f);
        Printed("[33.1] Error: Projectile does not have a Rigidbody component!", "[33.2] Error: Projectile does not have a Rigidbody component!");
        Assert.True(PlayerManager._instance.TryShooting);
        Assert.DoesNotContain(PlayerLoop.Lines, line => line.Contains("velocity"));
    }

    [Fact]
    public void SoundsPlayByNameAndStop()
    {
        Show(true);
        SoundManager sounds = SoundManager.instance;
        Assert.False(sounds.isVFXPlaying("Walking"));
        sounds.PlayMusic("Walking");
        Assert.Equal("Walking", sounds.musicSource.clip.name);
        // The lower-case name is expected to match the playing clip regardless of case.
        Assert.True(sounds.isVFXPlaying("walking"));
        Assert.False(sounds.isVFXPlaying("Clap"));
        // An unknown name only logs a warning and leaves the current clip playing.
        sounds.PlayMusic("Boo");
        Assert.Equal("[29.0] Warning: Sound: Boo not found!", PlayerLoop.Lines[^1]);
        Assert.True(sounds.isVFXPlaying("Walking"));
        sounds.StopMusic();
        Assert.False(sounds.isVFXPlaying("Walking"));
    }

    [Fact]
    public void EachJokeIsToldOnceThenTheListRunsOut()
    {
        Show(true);
        SpectatorManager spectators = SpectatorManager.instance;
        float[] lengths = spectators.Jokes.Select(joke => joke.audioSource.length).ToArray();
        // Each call returns the told joke's clip length. Three calls, sorted, must give 5, 6 and 7
        // whatever the order of telling, and a fourth throws once the list is empty.
        Assert.Equal(lengths, lengths.Select(_ => spectators.TellJokes()).OrderBy(length => length));
        Assert.Throws<ArgumentOutOfRangeException>(() => spectators.TellJokes());
    }

    [Fact]
    public void ComedianAnimationEventsTalkAndGetUp()
    {
        Show(true);
        // Animation events are called directly on the spawned bot rather than fired by an
        // animation.
        ComedianBot bot = Game.MyBot.GetComponent<ComedianBot>();
        bot.TellJoke();
        bot.Punchline();
        Assert.Equal(new[] { "[29.0] Why did the chicken cross the road?", "[29.0] To get to the other side!" }, PlayerLoop.Lines.TakeLast(2));
        bot.PlayWalk();
        bot.PlayTalk();
        Assert.Equal(0, bot.GetComponent<Animator>().GetInteger("anim"));
        bot.ActivateRagdoll(false);
        Assert.All(bot.transform.GetChild(1).GetComponentsInChildren<Rigidbody>(), part => Assert.True(part.isKinematic));
        Assert.True(bot.GetComponent<Animator>().enabled);
    }

    [Fact]
    public void DestroyedBotLeavesThePrefabToSpawnAgain()
    {
        Show(true);
        GameObject bot = Game.MyBot;
        Game.DestroyComedianBot();
        Assert.True(bot == null);
        Assert.True(Game.ComedianBot != null);
        Game.SpawnComedianBot();
        // The new spawn must be a different object from the destroyed one and start at the start
        // position.
        Assert.True(Game.MyBot != null && Game.MyBot != bot);
        Assert.Equal(Game.ComedianBotStartPosition.transform.position, Game.MyBot.transform.position);
    }
}
