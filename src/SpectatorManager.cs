/*
 * Holds the audience and the joke pool. Start registers the instance and wraps each spectator
 * GameObject in a Spectator with Status 0. CalculateResult is called from GameManager's timeline:
 * it draws a percentage, rolls each spectator against it, sets their Status and an animator
 * parameter, and collects some of them into LostSpecatators. GameManager hides that collection
 * later through DisableLostSpectatorList. JokeQuality is read both here and by
 * GameManager.SetResult.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpectatorManager : MonoBehaviour
{
    public bool JokeQuality;

    public static SpectatorManager instance ;
    public List<Spectator> SpectatorList = new List<Spectator>();
    public List<Jokes> Jokes = new List<Jokes>();
    private Jokes CurrentJoke;
    public List<GameObject> SpectatorsGameobjects;
    public List<GameObject> LostSpecatators;
    // Start is called before the first frame update
    void Start()
    {
        instance = this;
        AddSpectatorToList();
    }
    public void AddSpectatorToList()
    {
        foreach (GameObject Gameobject in SpectatorsGameobjects)
        {
            SpectatorList.Add(new Spectator { SpectatorGameObject = Gameobject, Status = 0 });
        }

    }


    /// <summary>
    /// Removing the chosen joke keeps it from repeating until the list is refilled. The integer
    /// Range excludes its upper bound, so any index from 0 to Count-1 can come up. With an empty
    /// list the index is 0 and indexing throws. Returns the clip length in seconds.
    /// </summary>
    public float TellJokes()
    {
        int RandomJokeIndex = Random.Range(0, Jokes.Count); // Sélection d'un index aléatoire dans la liste
        CurrentJoke = Jokes[RandomJokeIndex]; // Récupération de la blague à l'index sélectionné
        Jokes.RemoveAt(RandomJokeIndex); // Suppression de la blague de la liste pour éviter les doublons
        return CurrentJoke.audioSource.length;
    }

    public void CalculateResult()
    {
        // Each spectator rolls 0 to 99 and counts as below when the roll is under the result. For
        // a result of 70, rolls 0 to 69 give Status 2, which is about 70 percent of the audience.
        float result = GenerateSpectatorPercantageWhoLikeJokeRandomlyBasedOnMajorityJokeQuality();
        // In the good-joke branch, Status 2 spectators are the lost ones and the parameter is
        // "anim". In the other branch the parameter is "status" and the Status 1 spectators are
        // lost, so a result of 70 loses about 30 percent.
        if (JokeQuality)
        {

            int result32 = (int)result;

            foreach (var eachPerson in SpectatorList)
            {

                if (UnityEngine.Random.Range(0, 100) < result32)
                {
                    eachPerson.Status = 2;
                    eachPerson.SpectatorGameObject.GetComponent<Animator>().SetInteger("anim", 2);
                    LostSpecatators.Add(eachPerson.SpectatorGameObject);
                }
                else
                {
                    eachPerson.Status = 1;
                    eachPerson.SpectatorGameObject.GetComponent<Animator>().SetInteger("anim", 1);

                }
            }
        }
        else
        {
            int result32 = (int)result;
            foreach (var eachPerson in SpectatorList)
            {

                if (UnityEngine.Random.Range(0, 100) < result32)
                {
                    eachPerson.Status = 2;
                    eachPerson.SpectatorGameObject.GetComponent<Animator>().SetInteger("status", 2);

                }
                else
                {
                    eachPerson.Status = 1;
                    eachPerson.SpectatorGameObject.GetComponent<Animator>().SetInteger("status", 1);
                    LostSpecatators.Add(eachPerson.SpectatorGameObject);

                }
            }
        }
    }

    /// <summary>
    /// The list is never cleared, so calling this again hides the same objects. The Count check
    /// only skips the loop when the list is empty.
    /// </summary>
    public void DisableLostSpectatorList()
    {
        if (LostSpecatators.Count > 0)
        {
            foreach (GameObject go in LostSpecatators)
            {
                go.SetActive(false);
            }

        }
    }
    /// <summary>
    /// The integer Range(51, 99) returns 51 through 98, so the percentage is always a majority. It
    /// is a whole number, so the cast in CalculateResult loses nothing.
    /// </summary>
    public float GenerateSpectatorPercantageWhoLikeJokeRandomlyBasedOnMajorityJokeQuality()
    {
        return Random.Range(51, 99);
    }
}

[System.Serializable]
public class Spectator
{
    public GameObject SpectatorGameObject;
    /// <summary>
    /// Status is 0 until CalculateResult sets it to 1 or 2.
    /// </summary>
    public int Status;
}
