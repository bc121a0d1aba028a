/*
 * Runs the show's timeline as chained coroutines. Start registers the first instance as
 * GameManager.instance and launches WaitToWalk, which spawns the comedian, times the music cues,
 * switches to the spectators camera, has SpectatorManager roll the audience reaction and finally
 * shows the choice panel. The player's choice comes back through PlayerManager, which calls
 * SetResult. SetResult starts AnimationHit for the reaction sound, the fight animation and the
 * camera return, and it tints the spotlight. SwitchCameras changes the live Cinemachine view by
 * deactivating one virtual camera's GameObject and activating another's.
 */
using System.Collections;
using System.Collections.Generic;
using Cinemachine;
using UnityEngine;

public class GameManager : MonoBehaviour
{
    public GameObject ComedianBot;
    /// <summary>
    /// MyBot holds the spawned instance and is overwritten each time SpawnComedianBot runs.
    /// </summary>
    public GameObject ComedianBotStartPosition, ComedianBotEndPosition, MyBot;
    public Animator MyBotAnimator;
    public CinemachineVirtualCamera MainCamera, SpectatorsCamera, PlayerCameraHit, PlayerCameraLaught;
    public Light SpotLight, GeneralLight;
    public GameObject Chair;
    public GameObject BGAnimation;


    public static GameManager instance;
    void Start()

    {
        // Only the first GameManager to run Start becomes the instance, but any later one still
        // starts its own game.
        if (instance == null)
        {
            instance = this;
        }
        StartGame();
    }
    /// <summary>
    /// Reads PlayerManager.playerChoice, so that flag must be set before SetResult starts this.
    /// Waits run 4 + 5 + 5 + 1 + 1 = 16 seconds. During the middle 5 seconds BGAnimation shows and
    /// the Animator "state" is 1, then state returns to 0 and the lost spectators are hidden.
    /// </summary>
    IEnumerator AnimationHit()
    {
        yield return new WaitForSeconds(4);
        if (!PlayerManager._instance.playerChoice)
        {
            SoundManager.instance.StopMusic();
            SoundManager.instance.PlayMusic("ThrowChair");

        }
        else
        {
            SoundManager.instance.StopMusic();
            SoundManager.instance.PlayMusic("LaughNormal");

        }

        yield return new WaitForSeconds(5f);
        BGAnimation.gameObject.SetActive(true);
        GetComponent<Animator>().SetInteger("state", 1);
        SoundManager.instance.StopMusic();
        SoundManager.instance.PlayMusic("Fighting");

        yield return new WaitForSeconds(5);
        GetComponent<Animator>().SetInteger("state", 0);
        SoundManager.instance.StopMusic();
        SpectatorManager.instance.DisableLostSpectatorList();
        BGAnimation.gameObject.SetActive(false);

        yield return new WaitForSeconds(1);
        // Returns from whichever player camera PlayerManager activated. If neither is active, no
        // camera changes.
        if (PlayerCameraHit.isActiveAndEnabled)
        {
            SwitchCameras(instance.PlayerCameraHit, instance.SpectatorsCamera);

        }
        else if (PlayerCameraLaught.isActiveAndEnabled)
        {
            SwitchCameras(instance.PlayerCameraLaught, instance.SpectatorsCamera);

        }
        yield return new WaitForSeconds(1);


    }
    public void SetResult()
    {
        StartCoroutine(AnimationHit());
        // The spotlight changes only when the joke was judged good: green if the player laughed,
        // red if they threw. A bad joke leaves the color as it was.
        if (SpectatorManager.instance.JokeQuality && PlayerManager._instance.playerChoice)
        {
            SpotLight.color = Color.green;
        }
        else if (SpectatorManager.instance.JokeQuality && !PlayerManager._instance.playerChoice)
        {
            SpotLight.color = Color.red;
        }
    }
    public void SpawnComedianBot()
    {
        MyBot = Instantiate(ComedianBot, ComedianBotStartPosition.transform.position, Quaternion.identity);
    }
    public void DestroyComedianBot()
    {
        Destroy(MyBot);
    }
    /// <summary>
    /// Waits add up to 2+3+7+4+2+1+10 = 29 seconds from spawn to the choice panel. CalculateResult
    /// runs at second 18, after the spectators camera is already live.
    /// </summary>
    IEnumerator WaitToWalk()
    {
        SpawnComedianBot();
        yield return new WaitForSeconds(2f);
        // The walk runs as its own coroutine, so the waits here keep counting while the bot moves.
        StartCoroutine(MyBot.gameObject.GetComponent<ComedianBot>().MoveToDestination(ComedianBotEndPosition.transform.position));
        yield return new WaitForSeconds(3f);
        SoundManager.instance.PlayMusic("Nokta");
        yield return new WaitForSeconds(7f);
        SoundManager.instance.StopMusic();
        SoundManager.instance.PlayMusic("FunnyLaught");
        yield return new WaitForSeconds(4f);
        SwitchCameras(instance.MainCamera, instance.SpectatorsCamera);
        yield return new WaitForSeconds(2f);
        SoundManager.instance.StopMusic();
        SoundManager.instance.PlayMusic("Clap");
        SpectatorManager.instance.CalculateResult();
        yield return new WaitForSeconds(1f);
        GeneralLight.gameObject.SetActive(true);
        yield return new WaitForSeconds(10f);
        UIManager._instance.UIChoose.SetActive(true);


    }
    /// <summary>
    /// Argument order decides which camera ends up active: the first is hidden and the second is
    /// shown.
    /// </summary>
    public void SwitchCameras(CinemachineVirtualCamera FirstCamera, CinemachineVirtualCamera SecondCamera)
    {
        FirstCamera.gameObject.SetActive(false);
        SecondCamera.gameObject.SetActive(true);
    }
    public void StartGame()
    {
        StartCoroutine(WaitToWalk());
    }
}
[System.Serializable]
public class Jokes
{
    public string joke;
    public AudioClip audioSource;
    public bool isGood;
}
