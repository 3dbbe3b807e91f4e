/*
 * Drives whichever player matches the current turn from an on-screen arrow. Pressing finds that
 * player by tag, writes an axis and a facing code into it, and darkens the button; releasing
 * zeroes both axes and turns the button white again.
 */
using UnityEngine;

public class ArrowManager : MonoBehaviour
{
    public ArrowDirection dir;
    public PlayerController player;
    public GameManager manager;

    public void OnMouseDown()
    {
        // Only the two game states pick a player; in any other state, player keeps its earlier
        // value.
        switch (manager.state)
        {
            case GameState.AlienGame:
                player = GameObject.FindGameObjectWithTag("alien").GetComponent<PlayerController>();
                break;
            case GameState.AstronautGame:
                player = GameObject.FindGameObjectWithTag("astronaut").GetComponent<PlayerController>();
                break;
        }

        switch (dir)
        {
            case ArrowDirection.Up:
                player.axisY = 1;
                player.lastDir = 1;
                break;
            case ArrowDirection.Down:
                player.lastDir = 2;
                player.axisY = -1;
                break;
            case ArrowDirection.Left:
                player.lastDir = 3;
                player.axisX = -1;
                break;
            case ArrowDirection.Right:
                player.lastDir = 3;
                player.axisX = 1;
                break;
            default:
                break;
        }

        GetComponent<UnityEngine.UI.Image>().color = Color.black;
    }

    /// <summary>
    /// Both axes are cleared, so releasing either of two held arrows stops all movement.
    /// </summary>
    public void OnMouseUp()
    {
        player.axisY = 0;
        player.axisX = 0;
        GetComponent<UnityEngine.UI.Image>().color = Color.white;
    }
}
