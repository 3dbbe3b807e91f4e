/*
 * Handles the astronaut's egg laying and the anti-trap shield. InitCoroutine toggles a timer: the
 * first call starts ShieldCoro, which waits shieldCD seconds and then calls GetShield, and a call
 * while it is pending stops it. GetShield only acts for the antiTrap type when no shield is up,
 * setting shieldIsActive and showing the shield object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public enum astronautType
{
    faster,
    antiTrap,
    biggerTimeRound
}

public class AstronautController : MonoBehaviour
{
    [Space(10)]
    [SerializeField] public GameObject egg;
    private Coroutine shieldCoro;
    public float shieldCD = 15;
    public bool shieldIsActive;
    public bool canTeleport;
    public GameObject gameManager;

    public astronautType astronaut;
    public Transform astronaut_position, astronaut_direction;
    // Start is called before the first frame update
    public void Start()
    {
        canTeleport = true;
    }

    public astronautType GetAstronautType()
    {
        // Reads the type chosen on the GameMenuManager, not the astronaut field.
        return gameManager.GetComponent<GameMenuManager>().astronaut;
    }

    public void GetShield()
    {
        if (astronaut == astronautType.antiTrap && !shieldIsActive)
        {
            shieldIsActive = true;
            transform.GetChild(0).GetChild(1).gameObject.SetActive(true);
        }
    }

    public void InitCoroutine()
    {
        if (shieldCoro == null)
        {
            shieldCoro = StartCoroutine(ShieldCoro());
        }
        else
        {
            StopCoroutine(shieldCoro);
            shieldCoro = null;
        }
    }

    IEnumerator ShieldCoro()
    {
        yield return new WaitForSeconds(shieldCD);
        GetShield();
        
        StopCoroutine(shieldCoro);
        shieldCoro = null;
    }


    public void CreateEgg()
    {
        PlayerDataManager.instance.scorePlayer[1]++;
        var egg = Instantiate(this.egg, astronaut_position);
        // Detached so the egg stays where it was laid.
        egg.transform.parent = null;
    }
}
