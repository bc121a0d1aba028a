// The host's part: builds in code the scene that the engine would load, wires its inspector fields
// and buttons as the editor would, and runs the show on the stand-in's player loop.
using System;
using System.Collections.Generic;
using System.Linq;
using Cinemachine;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

public static class Stage
{
    /// <summary>
    /// Prints the usage line and returns 2 unless there are exactly two arguments, the first laugh
    /// or hit and the second good or bad, compared case-sensitively. Otherwise it builds the scene,
    /// runs the show and returns 0.
    /// </summary>
    public static int Main(string[] args)
    {
        if (args.Length != 2 || !new[] { "laugh", "hit" }.Contains(args[0]) || !new[] { "good", "bad" }.Contains(args[1]))
        {
            Console.WriteLine("usage: dotnet run --project example -- laugh|hit good|bad");
            return 2;
        }
        Build(args[1] == "good");
        // Runs the frames from 0.0 through 29.0 inclusive, 29.0 being the frame that shows the
        // choice panel. The click therefore falls between frames, and its lines are stamped 29.0.
        // The next 16 s carry the show on to 45.0.
        PlayerLoop.Run(29);
        Click(args[0]);
        PlayerLoop.Run(16);
        return 0;
    }

    /// <summary>Clicks the Laugh button for "laugh", else the Throw button.</summary>
    public static void Click(string choice) =>
        (choice == "laugh" ? UIManager._instance.BtnLaught : UIManager._instance.BtnHit).onClick.Invoke();

    /// <summary>Starts a fresh scene and builds the show's objects in it; art and sound are blank placeholders.</summary>
    public static void Build(bool goodJoke)
    {
        // Kills the previous scene's objects and resets the clock and the printed lines, so Build
        // can run again in the same process, as every test does.
        PlayerLoop.NewScene();
        GameManager game = Add<GameManager>("GameManager");
        game.gameObject.AddComponent<Animator>();
        // Built inactive, so the bot template under it is never active in the hierarchy and gets
        // no Start or Update; only its spawned copy acts.
        Transform prefabs = Add<Transform>("Prefabs", null, false);
        game.ComedianBot = Add<ComedianBot>("ComedianBot", prefabs).gameObject;
        game.ComedianBot.AddComponent<Animator>();
        game.ComedianBot.AddComponent<NavMeshAgent>();
        // Body is added before Ragdoll so that Ragdoll is child 1, the index the tests read the
        // bones from.
        Add<Transform>("Body", game.ComedianBot.transform);
        Transform ragdoll = Add<Transform>("Ragdoll", game.ComedianBot.transform);
        foreach (string bone in new[] { "Hips", "Spine", "Head" })
        {
            // Every bone starts kinematic; the tests expect the bot's fall to clear this on each
            // one.
            Add<Rigidbody>(bone, ragdoll).isKinematic = true;
        }
        game.ComedianBotStartPosition = Add<Transform>("StartPosition").gameObject;
        game.ComedianBotStartPosition.transform.position = new Vector3(-6, 0, 0);
        game.ComedianBotEndPosition = Add<Transform>("EndPosition").gameObject;
        game.ComedianBotEndPosition.transform.position = new Vector3(0, 0, 2);
        game.MainCamera = Add<CinemachineVirtualCamera>("MainCamera");
        game.SpectatorsCamera = Add<CinemachineVirtualCamera>("SpectatorsCamera", null, false);
        game.PlayerCameraHit = Add<CinemachineVirtualCamera>("PlayerCameraHit", null, false);
        game.PlayerCameraLaught = Add<CinemachineVirtualCamera>("PlayerCameraLaught", null, false);
        game.SpotLight = Add<Light>("SpotLight");
        game.GeneralLight = Add<Light>("GeneralLight", null, false);
        game.Chair = Add<Rigidbody>("Chair", null, false).gameObject;
        game.BGAnimation = Add<Transform>("BGAnimation", null, false).gameObject;

        SoundManager sounds = Add<SoundManager>("SoundManager");
        sounds.musicSource = sounds.gameObject.AddComponent<AudioSource>();
        // Each placeholder clip lasts 3 s. These are the names the show is seen playing, such as
        // Walking and Clap.
        sounds.MusicSounds = new[] { "Walking", "Nokta", "FunnyLaught", "Clap", "Laugh", "LaughNormal", "ThrowChair", "Fighting" }
            .Select(name => new Sound { Name = name, Clip = Clip(name, 3) }).ToArray();

        SpectatorManager spectators = Add<SpectatorManager>("SpectatorManager");
        spectators.JokeQuality = goodJoke;
        spectators.SpectatorsGameobjects = Enumerable.Range(1, 10).Select(i => Add<Animator>("Spectator" + i).gameObject).ToList();
        spectators.LostSpecatators = new List<GameObject>();
        // Joke clips last 5, 6 and 7 s (i + 4), distinct so a test can tell the jokes apart, and
        // every joke carries the same quality as the whole show.
        spectators.Jokes = Enumerable.Range(1, 3).Select(i => new Jokes { joke = "Joke" + i, audioSource = Clip("Joke" + i, i + 4), isGood = goodJoke }).ToList();

        PlayerManager player = Add<PlayerManager>("Player");
        player.gameObject.AddComponent<Animator>();
        player.transform.position = new Vector3(0, 0, -8);
        // The hidden scene Chair, which has a Rigidbody, doubles as the projectile template aimed
        // at the bot's end position.
        player.projectilePrefab = game.Chair;
        player.targetPosition = game.ComedianBotEndPosition.transform;

        UIManager ui = Add<UIManager>("UI");
        ui.UIChoose = Add<Transform>("UIChoose", ui.transform, false).gameObject;
        ui.BtnLaught = Add<Button>("BtnLaught", ui.UIChoose.transform);
        ui.BtnLaught.onClick.AddListener(ui.Laught);
        ui.BtnHit = Add<Button>("BtnHit", ui.UIChoose.transform);
        ui.BtnHit.onClick.AddListener(ui.Hit);
    }

    /// <summary>
    /// Parents the new object, then sets its state; since objects start active, only inactive ones
    /// print a hidden line at 0.0.
    /// </summary>
    static T Add<T>(string name, Transform parent = null, bool active = true) where T : Component, new()
    {
        GameObject gameObject = new GameObject(name);
        gameObject.transform.SetParent(parent);
        gameObject.SetActive(active);
        // A new GameObject already holds its Transform, so Add<Transform> returns that one instead
        // of adding a second; any other type is added fresh.
        return gameObject.GetComponent<T>() ?? gameObject.AddComponent<T>();
    }

    /// <summary>
    /// Makes a mono placeholder whose length works out to seconds: 3 s is 132300 samples at 44100
    /// Hz, giving length 3.
    /// </summary>
    static AudioClip Clip(string name, int seconds) => AudioClip.Create(name, seconds * 44100, 1, 44100, false);
}
