/*
 * Lets one player pick up the rival's eggs or lay their own through a single action button.
 * Trigger enter stores a rival egg and enables this player's button; ActionButton then destroys
 * it, returns one egg to this player's stock and takes a point from the rival. Without a detected
 * egg, it spends one egg from stock and lays it, but only during this player's game state. Stocks
 * and scores live in PlayerDataManager, indexed 0 for alien and 1 for astronaut.
 */
using UnityEngine;
using UnityEngine.UI;

public class EggChecker : MonoBehaviour
{
    public GameMenuManager manager;
    public playerType type;
    public AlienController player1;
    public AstronautController player2;
    bool eggDetected;


    GameObject egg;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Alien checkers react only to astronaut eggs, astronaut checkers only to alien eggs.
        if(collision.gameObject.CompareTag("AstronautEgg") && type == playerType.Alien)
        {
            egg = collision.gameObject;
            manager.actionButton[0].interactable = true;
            eggDetected = true;
        }
        else if (collision.gameObject.CompareTag("AlienEgg") && type == playerType.Astronaut)
        {
            Debug.Log("UN HUEVO ES MIO!");
            egg = collision.gameObject;
            manager.actionButton[1].interactable = true;
            eggDetected = true;
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        // Any collider leaving clears detection, and both buttons then follow this checker's own
        // stock.
        eggDetected = false;
        manager.actionButton[0].interactable = CheckInteractable();
        manager.actionButton[1].interactable = CheckInteractable();
    }

    public bool CheckInteractable()
    {
        // (int)type picks the stock: Alien reads currentEggs[0], Astronaut currentEggs[1].
        if(PlayerDataManager.instance.currentEggs[(int)type] != 0)
        {
            return true;
        }
        return false;
    }

    public void ActionButton()
    {
        if (eggDetected)
        {
            switch (type)
            {
                case playerType.Alien:
                    Destroy(egg);
                    PlayerDataManager.instance.currentEggs[0]++;
                    PlayerDataManager.instance.scorePlayer[1]--;
                    manager.actionButton[0].interactable = CheckInteractable();
                    break;

                case playerType.Astronaut:
                    Destroy(egg);
                    PlayerDataManager.instance.currentEggs[1]++;
                    PlayerDataManager.instance.scorePlayer[0]--;
                    manager.actionButton[1].interactable = CheckInteractable();
                    break;
                default:
                    break;
            }
        }
        else if (PlayerDataManager.instance.currentEggs[(int)type] > 0)
        {
            Debug.Log((int)type);
            switch (type)
            {
                case playerType.Alien:
                    // Example: an alien with stock 1 in AlienGame drops to 0 and lays an egg,
                    // raising scorePlayer[0] by 1. The button is then disabled because
                    // CheckInteractable sees 0.
                    if(manager.GetComponent<GameManager>().state == GameState.AlienGame)
                    {
                        PlayerDataManager.instance.currentEggs[0]--;
                        player1.CreateEgg();
                        manager.actionButton[0].interactable = CheckInteractable();
                    }
                    break;

                case playerType.Astronaut:
                    if (manager.GetComponent<GameManager>().state == GameState.AstronautGame)
                    {
                        PlayerDataManager.instance.currentEggs[1]--;
                        player2.CreateEgg();
                        manager.actionButton[1].interactable = CheckInteractable();
                    }
                    break;

                default:
                    break;
            }            
        }
    }
}
