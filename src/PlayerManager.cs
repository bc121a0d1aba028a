/*
 * Carries out the player's reaction once a choice button is pressed. Laught and ThrowSomething
 * each switch from the spectators camera to a player camera, set the Animator "state" (2 to laugh,
 * 1 to throw), record playerChoice and call GameManager.SetResult, which reads that flag. Throwing
 * is delayed: TryShoot shows the chair and later raises TryShooting, and Update turns that flag
 * into a Shoot call.
 */
using System.Collections;
using System.Collections.Generic;
using Cinemachine;
using UnityEngine;

public class PlayerManager : MonoBehaviour
{
    private Animator anim;

    public static PlayerManager _instance;

    public GameObject projectilePrefab;
    public Transform targetPosition; // La position où le projectile doit toucher le sol
    public float projectileSpeed = 10f; // La vitesse du projectile
    public bool TryShooting = false;
    public bool playerChoice;
    /// <summary>
    /// Polls the flag every frame. Shoot clears it only when it finds a Rigidbody; otherwise the
    /// error is logged again each frame.
    /// </summary>
    void Update()
    {
        if (TryShooting)
        {
            Shoot();


        }

    }

    void Shoot()
    {
        // Calcule la direction du projectile en fonction de la position de l'objet et de la position cible
        Vector3 direction = (targetPosition.position - transform.position).normalized;

        // Accède au composant Rigidbody du projectile et applique une vélocité dans la direction calculée
        Rigidbody projectileRigidbody = projectilePrefab.GetComponent<Rigidbody>();
        if (projectileRigidbody != null)
        {
            projectileRigidbody.velocity = direction * projectileSpeed;
            TryShooting = false;
        }
        else
        {

            Debug.LogError("Projectile does not have a Rigidbody component!");
        }
    }
    void Start()
    {
        if (_instance == null)
        {
            _instance = this;
        }
        anim = GetComponent<Animator>();
    }
    IEnumerator WaitToIdleinLaught()
    {
        yield return new WaitForSeconds(2f);
        anim.SetInteger("state", 0);
    }
    public void Laught()
    {
        SoundManager.instance.StopMusic();
        SoundManager.instance.PlayMusic("Laugh");
        GameManager.instance.SwitchCameras(GameManager.instance.SpectatorsCamera, GameManager.instance.PlayerCameraLaught);
        anim.SetInteger("state", 2);
        StartCoroutine(WaitToIdleinLaught());
        playerChoice = true;
        GameManager.instance.SetResult();
    }
    public void ThrowSomething()
    {
        GameManager.instance.SwitchCameras(GameManager.instance.SpectatorsCamera, GameManager.instance.PlayerCameraHit);
        StartCoroutine(TryShoot());
        // WaitToIdle sets state 0 after 2 seconds and TryShoot sets state 1 after 3 seconds, so
        // after a throw the state stays at 1.
        StartCoroutine(WaitToIdle());
        playerChoice = false;
        GameManager.instance.SetResult();
    }
    IEnumerator TryShoot()
    {
        yield return new WaitForSeconds(3);
        GameManager.instance.Chair.SetActive(true);
        anim.SetInteger("state", 1);
        yield return new WaitForSeconds(1);
        // Shoot first runs 4 seconds after the choice: 3 seconds before the chair appears and the
        // throw animation starts, then 1 more.
        TryShooting = true;

    }
    IEnumerator WaitToIdle()
    {
        yield return new WaitForSeconds(2f);
        anim.SetInteger("state", 0);
    }
}
