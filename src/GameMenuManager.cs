/*
 * Fills and opens the match UI panels from the shared PlayerDataManager data and from the
 * GameManager on the same object. The start panel shows the player whose menu state is current,
 * along with the round label. The score panel lists every name and score, and the final panel
 * shows a winner, a draw or a pause view. TypeOfAstronaut applies the astronaut upgrade and
 * releases the GameManager countdown, while MainMenu and Retry reload scenes.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameMenuManager : MonoBehaviour
{
    [Header("CountDown")]
    [Space(10)]
    [Header("COMPONENTES DEL CANVAS")]
    public PanelManager countDownPanel;
    public Text countDownText;

    [Space(10)]
    [Header("StartPanel")]
    public GameObject startPanel;
    public Text playerName;
    public GameObject[] playerImg;
    public Text startRound;

    [Space(10)]
    [Header("AstronautUpgrade")]
    public PanelManager astronautUpgrade;
    public astronautType astronaut;

    [Space(10)]
    [Header("InGamePanel")]
    public Text countDownGame;
    public GameObject[] buttonsPanel;
    public Button[] actionButton;
    public Button mineButton;

    [Space(10)]
    [Header("ScorePanel")]
    public GameObject scorePanel;
    public Text[] scoreName;
    public Text[] score;
    public Text scoreRound;

    [Space(10)]
    [Header("Final Panel")]
    public GameObject finalPanel;
    public GameObject[] icon;
    public Text winner;
    public Text title;


    private void Start()
    {
        OpenStartPanel();
    }


    public void OpenStartPanel()
    {
        // Only the two menu states pick a player; any other state leaves the images and name as
        // they were.
        switch (GetComponent<GameManager>().state)
        {
            case GameState.AlienMenu:
                playerImg[0].SetActive(true);
                playerImg[1].SetActive(false);
                playerName.text = PlayerDataManager.instance.playerName[0];
                break;
            case GameState.AstronautMenu:
                playerImg[0].SetActive(false);
                playerImg[1].SetActive(true);
                playerName.text = PlayerDataManager.instance.playerName[1];
                break;
        }

        // The label is rebuilt before it is shown, so it reflects currentRound after PassRound has
        // run.
        UpdateCanvasRound();

        startRound.text = PlayerDataManager.instance.roundString;
        startPanel.GetComponent<PanelManager>().OpenPanel(startPanel.GetComponent<Animator>());
    }

    public void OpenScorePanel()
    {
        // The loop runs over scoreName, so score and the stored name and score arrays need at
        // least that many entries.
        for (int i = 0; i < scoreName.Length; i++)
        {
            scoreName[i].text = PlayerDataManager.instance.playerName[i];
            score[i].text = PlayerDataManager.instance.scorePlayer[i].ToString();
        }

        scoreRound.text = PlayerDataManager.instance.roundString;
        scorePanel.GetComponent<PanelManager>().OpenPanel(scorePanel.GetComponent<Animator>());
    }

    /// <summary>
    /// The label is stored in PlayerDataManager and reused by both panels; for currentRound 2 it
    /// reads "Round 2".
    /// </summary>
    public void UpdateCanvasRound()
    {
        PlayerDataManager.instance.roundString = "Round " + PlayerDataManager.instance.currentRound;
    }

    /// <summary>
    /// The index is cast straight to astronautType; an antiTrap astronaut gets its first shield.
    /// Setting canContinue releases the countdown coroutine that waits for this choice.
    /// </summary>
    public void TypeOfAstronaut(int _index)
    {
        this.astronaut = (astronautType)_index;
        
        this.GetComponent<GameManager>().player2.GetComponent<AstronautController>().astronaut = this.astronaut;
        this.GetComponent<GameManager>().player2.GetComponent<AstronautController>().GetShield();
 
        GetComponent<GameManager>().canContinue = true;
    }

    /// <summary>
    /// With _isPause, neither icon nor the title is shown. Otherwise the higher score wins, and
    /// equal scores show "draw" with no icon. The texts are set on every call, but finalPanel is
    /// activated only in the Final state.
    /// </summary>
    public void OpenFinalPanel(bool _isPause)
    {
        if(_isPause)
        {
            winner.text = "Pause";
            icon[0].SetActive(false);
            icon[1].SetActive(false);
            title.gameObject.SetActive(false);
        }
        else if (PlayerDataManager.instance.scorePlayer[0] > PlayerDataManager.instance.scorePlayer[1])
        {
            icon[0].SetActive(true);
            icon[1].SetActive(false);
            title.gameObject.SetActive(true);
            winner.gameObject.SetActive(true);
            winner.text = PlayerDataManager.instance.playerName[0];
        }
        else if (PlayerDataManager.instance.scorePlayer[0] < PlayerDataManager.instance.scorePlayer[1])
        {
            icon[0].SetActive(false);
            icon[1].SetActive(true);
            title.gameObject.SetActive(true);
            winner.gameObject.SetActive(true);
            winner.text = PlayerDataManager.instance.playerName[1];
        }
        else if (PlayerDataManager.instance.scorePlayer[0] == PlayerDataManager.instance.scorePlayer[1])
        {
            icon[0].SetActive(false);
            icon[1].SetActive(false);
            title.gameObject.SetActive(false);
            winner.gameObject.SetActive(true);
            winner.text = "draw";
        }

        if (GetComponent<GameManager>().state == GameState.Final)
        {
            finalPanel.SetActive(true);
        }
    }

    public void MainMenu()
    {
        // Build index 0 is the scene from which MainMenuManager loads index 1.
        SceneManager.LoadScene(0);
    }

    /// <summary>
    /// With _change, the two names swap slots. Settings are kept because PlayerDataManager survives
    /// scene loads; eggs, round and scores reset, with all maxEggs eggs in slot 0, before the game
    /// scene at index 1 reloads.
    /// </summary>
    public void Retry(bool _change)
    {
        if(_change)
        {
            string tmp1 = PlayerDataManager.instance.playerName[0];
            string tmp2 = PlayerDataManager.instance.playerName[1];

            PlayerDataManager.instance.playerName[0] = tmp2;
            PlayerDataManager.instance.playerName[1] = tmp1;
        }

        PlayerDataManager.instance.currentEggs[0] = PlayerDataManager.instance.maxEggs;
        PlayerDataManager.instance.currentEggs[1] = 0;
        PlayerDataManager.instance.currentRound = 1;
        PlayerDataManager.instance.scorePlayer[0] = 0;
        PlayerDataManager.instance.scorePlayer[1] = 0;

        SceneManager.LoadScene(1);
    }
}
