/*
 * Lets the alien player lay mines and eggs at alien_position. initializeData runs from Start: it
 * sets the alien's starting egg stock and fills minePrefabs, so mineSelected picks 0 teleport, 1
 * sticky or 2 fake. TrapButton spawns the selected mine under that kind's container, and teleport
 * mines take two presses. InvisibleTraps walks those containers to show or hide each placed mine's
 * sprite.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class AlienController : MonoBehaviour
{
    [Space(10)]
    [Header("Alien position and prefabs")]
    public GameObject egg;
    public GameObject teleport_mine, sticky_mine, fake_mine;
    public GameObject[] minePrefabs;
    public Transform alien_position, alien_direction, teleport_mines_list, sticky_mines, fake_mines;

    [Space(10)]
    [Header("Egg related ")]
    public int eggLimit;

    [Space(10)]
    [Header("Mines")]
    public mineType[] mineTypes;
    public enum mineType
    {
        Teleport,
        Sticky,
        Fake
    };
    public int mineSelected;
    public bool teleportMineIncomplete;
    public bool hasMine;

    void Start()
    {
        initializeData();
    }

    public void TrapButton()
    {
        // Second press of a teleport pair: it places the other end and clears both flags, so
        // hasMine must be set again before another mine can go down.
        if (teleportMineIncomplete)
        {
            // Spawning as a child of alien_position puts the mine on the alien's spot. SetParent
            // keeps that world position while moving the mine to its container, so the mine stays
            // put when the alien walks on.
            var trap = Instantiate(minePrefabs[mineSelected], alien_position);
            trap.transform.SetParent(teleport_mines_list);
            teleportMineIncomplete = false;
            hasMine = false;
        }
        else
        {
            // The first teleport press keeps hasMine set so the pairing press can follow. Sticky
            // and fake mines use up hasMine at once.
            if (mineSelected == 0 && hasMine)
            {
                var trap = Instantiate(minePrefabs[mineSelected], alien_position);
                trap.transform.SetParent(teleport_mines_list);
                teleportMineIncomplete = true;
            }
            if (mineSelected == 1 && hasMine)
            {
                var trap = Instantiate(minePrefabs[mineSelected], alien_position);
                trap.transform.SetParent(sticky_mines);
                hasMine = false;
            }
            if (mineSelected == 2 && hasMine)
            {
                var trap = Instantiate(minePrefabs[mineSelected], alien_position);
                trap.transform.SetParent(fake_mines);
                hasMine = false;
            }
        }
    }

    //Metodo que crea un huevo y lo asigna a una posicion del escenario.
    public void CreateEgg()
    {
        PlayerDataManager.instance.scorePlayer[0]++;
        var egg = Instantiate(this.egg, alien_position);
        // Detaching keeps the egg where it was laid instead of following the alien.
        egg.transform.parent = null;
    }

    public void initializeData()
    {
        // Only slot 0, the alien's, is filled here; slot 1 starts at 0.
        PlayerDataManager.instance.currentEggs = new int[2];
        PlayerDataManager.instance.currentEggs[0] = PlayerDataManager.instance.maxEggs;
        mineSelected = 0;
        hasMine = false;
        minePrefabs = new GameObject[3];
        minePrefabs[0] = this.teleport_mine;
        minePrefabs[1] = this.sticky_mine;
        minePrefabs[2] = this.fake_mine;
    }

    public void InvisibleTraps(bool _activate)
    {
        // Sticky and teleport mines hold their sprite on child 0, fake mines on child 1.
        for (int i = 0; i < sticky_mines.transform.childCount; i++)
        {
            sticky_mines.GetChild(i).GetChild(0).GetComponent<SpriteRenderer>().enabled = _activate; 
        }

        for (int i = 0; i < teleport_mines_list.transform.childCount; i++)
        {
            teleport_mines_list.GetChild(i).GetChild(0).GetComponent<SpriteRenderer>().enabled = _activate;
        }

        for (int i = 0; i < fake_mines.transform.childCount; i++)
        {
            fake_mines.GetChild(i).GetChild(1).GetComponent<SpriteRenderer>().enabled = _activate;
        }
    }
}
