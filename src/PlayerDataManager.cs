/*
 * Holds rules, names, scores, round and egg counts in one instance that survives scene loads.
 * Awake keeps the first instance and destroys later duplicates.
 */
using UnityEngine;

public class PlayerDataManager : MonoBehaviour
{
    public static PlayerDataManager instance;

    [Header("Nombre de los Jugadores")]
    public string[] playerName;

    [Header("Reglas de la partida")]
    public int maxRounds;
    public int roundTime;
    public int maxEggs;
    public int maxTrap;

    [Header("Puntuación")]
    public int[] scorePlayer;
    public int currentRound;
    public int[] currentEggs;
    public string roundString;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(this.gameObject);
        }
        else if (instance != null)
            Destroy(this.gameObject);
    }

    private void Start()
    {
        // Sized to the name array, giving one score per player; this replaces any Inspector values
        // with zeros.
        scorePlayer = new int[playerName.Length];
    }

}
