/*
 * Freezes the astronaut on contact by turning off movement for freezeTime seconds. An antiTrap
 * astronaut with an active shield loses the shield instead, and the mine stays. Otherwise the
 * freeze coroutine stops movement on the PlayerController of the astronaut field, shows the sticky
 * effect object, restores both after the delay and destroys the mine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class sticky_mine : MonoBehaviour
{
    public float freezeTime = 5.0f;

    Coroutine speedDownCoroutine;

    /// <summary>
    /// Movement is toggled on this assigned object, not on the collider that entered.
    /// </summary>
    public GameObject astronaut;
    public float previousSpeed;


    /// <summary>
    /// Any astronaut without an active shield is affected; an active shield absorbs the hit. This assumes the
    /// shield sits at child 0/1 and the sticky effect at child 0/2.
    /// </summary>
    public void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("astronaut"))
        {
            Debug.Log("Astronauta entra en la mina");
            var script = collision.gameObject.GetComponent<AstronautController>();

            Debug.Log("El script es nulo: " + (script == null));

            if (script != null && script.astronaut == astronautType.antiTrap && script.shieldIsActive == true)
            {
                script.shieldIsActive = false;
                script.transform.GetChild(0).GetChild(1).gameObject.SetActive(false);
                script.InitCoroutine();
            }
            else if (script != null && script.shieldIsActive == false)
            {
                Debug.Log("Me ralentizo");
                InitCoroutine(script.transform.GetChild(0).GetChild(2).gameObject);
            }
        }
    }

    void InitCoroutine(GameObject _stickyAnim)
    {
        
        // A first trigger starts the freeze; a trigger while the freeze is running stops it and
        // clears the handle.
        if (speedDownCoroutine == null)
        {
            speedDownCoroutine = StartCoroutine(CO_Freeze(_stickyAnim));
        }

        else
        {
            StopCoroutine(speedDownCoroutine);
            speedDownCoroutine = null;
        }
    }

    IEnumerator CO_Freeze(GameObject _stickyAnim)
    {
        astronaut.GetComponent<PlayerController>().canMove = false;
        _stickyAnim.SetActive(true);
        yield return new WaitForSeconds(freezeTime);
        astronaut.GetComponent<PlayerController>().canMove = true;
        _stickyAnim.SetActive(false);
        StopCoroutine(speedDownCoroutine);
        speedDownCoroutine = null;
        // The mine is destroyed only after a freeze runs to completion.
        Destroy(this.gameObject);
    }
}
