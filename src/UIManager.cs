/*
 * Relays the two choice buttons to PlayerManager. Laught and Hit each hide the UIChoose panel that
 * GameManager shows at the end of its timeline, then call the matching player reaction. Start
 * registers only the first instance as _instance.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIManager : MonoBehaviour
{
    public Button BtnLaught, BtnHit;
    public GameObject UIChoose;
    public static UIManager _instance;

    // Start is called before the first frame update
    void Start()
    {
        if (_instance == null)
        {
            _instance = this;
        }

    }

    public void Laught()
    {
        UIChoose.SetActive(false);
        PlayerManager._instance.Laught();



    }

    public void Hit() 
    {
        UIChoose.SetActive(false);
        PlayerManager._instance.ThrowSomething();
    }

    
}
