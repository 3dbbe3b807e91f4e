/*
 * Runs the turn cycle of a two-player match. StartCountDown turns a menu state into the matching
 * game state and shows only that side's player and controls. It then starts a coroutine that may
 * wait for the astronaut's upgrade choice, plays a three-second countdown and calls StartRound.
 * The round coroutine enables movement, counts the round time down on screen, then stops movement,
 * advances the round, switches turn and opens the score and start panels. Settings, eggs and
 * rounds live in the shared PlayerDataManager instance.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameManager : MonoBehaviour
{
    [Header("Estado de la partida")]
    public GameState state = GameState.AlienMenu;

    [Space(10)]
    [Header("Player")]
    public PlayerController player1;
    public PlayerController player2;
    public EggChecker[] checker;
    public Camera cam;

    GameMenuManager menuManager;

    /// <summary>
    /// GameMenuManager.TypeOfAstronaut sets this to true, which releases the round-1 upgrade wait
    /// in CO_StartCountDown.
    /// </summary>
    internal bool canContinue = false;
    /// <summary>
    /// The coroutine handles also act as guards: while one is non-null, repeated calls to
    /// StartCountDown or StartRound do nothing.
    /// </summary>
    Coroutine startCountDown;
    Coroutine startRound;
    /// <summary>
    /// Elapsed time of the current round; VOX_controller subtracts from it, which lengthens the
    /// round.
    /// </summary>
    internal float _timer = 0f;

    private void Start()
    {
        menuManager = GetComponent<GameMenuManager>();
    }

    /// <summary>
    /// Only a game state switches the turn. Eggs held by the side that just played move to the
    /// other slot; for example, {0, 4} after the astronaut's turn becomes {4, 0}.
    /// </summary>
    public void ChangeTurn()
    {
        if (state == GameState.AstronautGame)
        {
            if (PlayerDataManager.instance.currentEggs[1] > 0)
            {
                PlayerDataManager.instance.currentEggs[0] += PlayerDataManager.instance.currentEggs[1];
                PlayerDataManager.instance.currentEggs[1] = 0;
            }
            state = GameState.AlienMenu;

            // Index 0 of camera_follow's targets is the alien.
            cam.gameObject.GetComponent<camera_follow>().target = 0;
        }
        else if (state == GameState.AlienGame)
        {
            if (PlayerDataManager.instance.currentEggs[0] > 0)
            {
                PlayerDataManager.instance.currentEggs[1] += PlayerDataManager.instance.currentEggs[0];
                PlayerDataManager.instance.currentEggs[0] = 0;
            }
            state = GameState.AstronautMenu;

            cam.gameObject.GetComponent<camera_follow>().target = 1;
        }
    }

    /// <summary>
    /// The round advances only after the astronaut's turn, so each round is an alien turn followed
    /// by an astronaut turn. With maxRounds 3, the state becomes Final when currentRound reaches 4.
    /// </summary>
    public void PassRound()
    {
        if(state == GameState.AstronautGame)
        {
            PlayerDataManager.instance.currentRound++;
        }

        if(PlayerDataManager.instance.currentRound > PlayerDataManager.instance.maxRounds)
        {
            Debug.Log("Ha terminado");
            state = GameState.Final;
        }
    }

    public void StartCountDown()
    {
        if (startCountDown == null)
        {
            // Any state other than AlienMenu is treated as the astronaut's turn.
            state = (state == GameState.AlienMenu) ? GameState.AlienGame : GameState.AstronautGame;
            startCountDown = StartCoroutine(CO_StartCountDown());

            switch (state)
            {
                case GameState.AlienGame:
                    if (!player1.gameObject.activeSelf)
                        player1.gameObject.SetActive(true);

                    player2.gameObject.SetActive(false);
                    // Movement stays off during the countdown; CO_StartRound turns it back on.
                    player1.canMove = false;

                    menuManager.actionButton[0].gameObject.SetActive(false);
                    menuManager.buttonsPanel[0].SetActive(true);
                    menuManager.buttonsPanel[1].SetActive(false);

                    player1.GetComponent<AlienController>().InvisibleTraps(true);
                    player1.GetComponent<AlienController>().alien_position.gameObject.SetActive(true);
                    player1.GetComponent<AlienController>().alien_direction.gameObject.SetActive(true);
                    player2.GetComponent<AstronautController>().astronaut_direction.gameObject.SetActive(false);
                    player2.GetComponent<AstronautController>().astronaut_position.gameObject.SetActive(false);

                    // The action button is hidden until the round starts, but its interactable
                    // flag is set now from the egg checker.
                    GetComponent<GameMenuManager>().actionButton[0].interactable = checker[0].CheckInteractable();
                    
                    break;
                case GameState.AstronautGame:
                    player1.gameObject.SetActive(false);
                    player2.gameObject.SetActive(true);
                    player2.canMove = false;

                    menuManager.actionButton[1].gameObject.SetActive(false);
                    menuManager.buttonsPanel[0].SetActive(false);
                    menuManager.buttonsPanel[1].SetActive(true);

                    player1.GetComponent<AlienController>().InvisibleTraps(false);
                    player1.GetComponent<AlienController>().alien_position.gameObject.SetActive(false);
                    player1.GetComponent<AlienController>().alien_direction.gameObject.SetActive(false);
                    player2.GetComponent<AstronautController>().astronaut_direction.gameObject.SetActive(true);
                    player2.GetComponent<AstronautController>().astronaut_position.gameObject.SetActive(true);

                    GetComponent<GameMenuManager>().actionButton[1].interactable = checker[1].CheckInteractable();
                    break;
            }
        } 
    }


    IEnumerator CO_StartCountDown()
    {
        menuManager.countDownGame.text = PlayerDataManager.instance.roundTime.ToString();

        // Only the astronaut's first turn opens the upgrade panel, and the coroutine then polls
        // every frame until a type is chosen.
        if (PlayerDataManager.instance.currentRound == 1 && state == GameState.AstronautGame)
        {
            canContinue = false;
            menuManager.astronautUpgrade.OpenPanel(menuManager.astronautUpgrade.GetComponent<Animator>());

            while (!canContinue)
            {
                yield return null;
            }
        }

        menuManager.countDownPanel.OpenPanel(menuManager.countDownPanel.GetComponent<Animator>());
        yield return new WaitForSeconds(3f);
        // Cleared before StartRound, so the next turn can start a new countdown.
        startCountDown = null;
        StartRound();
    }

    public void StartRound()
    {
        if(startRound == null)
            startRound = StartCoroutine(CO_StartRound());
    }

    IEnumerator CO_StartRound()
    {
        switch (state)
        {
            case GameState.AlienGame:
                player1.canMove = true;
                menuManager.actionButton[0].gameObject.SetActive(true);
                break;
            case GameState.AstronautGame:
                player2.canMove = true;
                menuManager.actionButton[1].gameObject.SetActive(true);
                break;
        }

        _timer = 0f;

        while (_timer < PlayerDataManager.instance.roundTime)
        {
            _timer += Time.deltaTime;
            // Shows roundTime minus the rounded elapsed time; for example, roundTime 60 and _timer
            // 12.6 show 47.
            menuManager.countDownGame.text = (PlayerDataManager.instance.roundTime - Mathf.RoundToInt(_timer)).ToString();

            yield return null;
        }

        switch (state)
        {
            case GameState.AlienGame:
                player1.canMove = false;
                menuManager.actionButton[0].gameObject.SetActive(false);
                break;
            case GameState.AstronautGame:
                player2.canMove = false;
                menuManager.actionButton[1].gameObject.SetActive(false);
                break;
        }

        startRound = null;

        // PassRound must see the game state of the turn that just ended. Once it sets Final,
        // ChangeTurn finds no game state and leaves Final in place.
        PassRound();

        ChangeTurn();

        menuManager.OpenScorePanel();

        yield return new WaitForSeconds(0.7f);

        // OpenStartPanel reads the menu state that ChangeTurn just set, so it shows the next
        // player.
        menuManager.OpenStartPanel();
    }

}
