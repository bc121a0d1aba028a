/*
 * Drives the spawned comedian. MoveToDestination sends it along a NavMeshAgent path with the
 * walking sound and walk animation, switches to idle after timed waits, turns it to face 180
 * degrees and then hands its body to physics through ActivateRagdoll. Animation states all go
 * through the integer parameter "anim" on the Animator cached in Start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class ComedianBot : MonoBehaviour
{
    private Animator ComedianBotAnimator;
    void Start()
    {
        ComedianBotAnimator = GetComponent<Animator>();
    }
    /// <summary>
    /// Gathers every Rigidbody under the second child (index 1), so the prefab needs at least two
    /// children. Passing true makes those bodies non-kinematic and disables the Animator so physics
    /// moves the limbs; false reverses both.
    /// </summary>
    public void ActivateRagdoll(bool activation)
    {
        Rigidbody[] ragdollParts = transform.GetChild(1).GetComponentsInChildren<Rigidbody>();
        Debug.Log(ragdollParts.Length);
        foreach (Rigidbody ragdollPart in ragdollParts)
        {
            // Enable the Rigidbody to activate the ragdoll
            ragdollPart.isKinematic = !activation;
        }

        // Disable the Animator
        GetComponent<Animator>().enabled = !activation;
    }
    public void TellJoke()
    {
        Debug.Log("Why did the chicken cross the road?");
    }

    public void Punchline()
    {
        Debug.Log("To get to the other side!");
    }
    /// <summary>
    /// Must be run with StartCoroutine, and waits about 3.5 seconds in total. SetDestination only
    /// starts the agent moving, so the 2.5 second wait bounds the walking sound and animation, not
    /// the walk itself.
    /// </summary>
    public IEnumerator MoveToDestination(Vector3 destination)
    {
        SoundManager.instance.PlayMusic("Walking");
        GetComponent<NavMeshAgent>().SetDestination(destination);
        PlayWalk();
        yield return new WaitForSeconds(2.5f);
        SoundManager.instance.StopMusic();
        PlayIdle();
        yield return new WaitForSeconds(1f);
        transform.rotation = Quaternion.Euler(0f, 180f, 0f);
        ActivateRagdoll(true);
    }
    IEnumerator PlayThrowSound()
    {
        SoundManager.instance.StopMusic();
        SoundManager.instance.PlayMusic("ThrowChair");
        yield return new WaitForSeconds(3f);
    }

    public void PlayWalk()
    {
        ComedianBotAnimator.SetInteger("anim", 1);
    }
    public void PlayIdle()
    {
        ComedianBotAnimator.SetInteger("anim", 0);
    }
    public void PlayTalk()
    {
        ComedianBotAnimator.SetInteger("anim", 0);
    }
}
