/*
 * Mirrors and edits the persistent PlayerDataManager settings and names from the main menu. On
 * start, each slider is set from its stored rule and the name fields are set from the stored
 * names. Later slider changes write back through ChangeSliderText, and the play button is enabled
 * only when every name is non-empty. LoadScene opens a transition panel and loads the game scene
 * after one second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MainMenuManager : MonoBehaviour
{
    [Header("Componentes del menú")]
    public Text[] optionsTxt;
    public Slider[] optionsSlider;
    public InputField[] playerName;
    public Button playButton;
    public PanelManager changeScenePanel;

    /// <summary>
    /// Non-null while a transition runs, so repeated clicks do not start a second load.
    /// </summary>
    Coroutine loadScene;

    private void Start()
    {
        for (int i = 0; i < optionsSlider.Length; i++)
        {
            InitializedData(i, optionsSlider[i]);
        }

        InizializedPlayerName();
    }

    public void LoadScene()
    {
        if (loadScene == null)
            loadScene = StartCoroutine(CO_LoadScene());
    }

    IEnumerator CO_LoadScene()
    {
        changeScenePanel.OpenPanel(changeScenePanel.GetComponent<Animator>());

        yield return new WaitForSeconds(1.0f);

        // The game scene loads only when this menu is at build index 0.
        if(SceneManager.GetActiveScene().buildIndex == 0)
            SceneManager.LoadScene(1);

        loadScene = null;
    }

    public void InizializedPlayerName()
    {
        // Each stored name fills two input fields, at i and at i + 2, so the field array needs
        // twice as many entries as there are names.
        for(int i = 0; i < PlayerDataManager.instance.playerName.Length; i++)
        {
            if(PlayerDataManager.instance.playerName[i] != null)
            {
                playerName[i].text = PlayerDataManager.instance.playerName[i];
                playerName[i + 2].text = PlayerDataManager.instance.playerName[i];
            }
        }

        CheckInteractable();
    }

    public void UpdatePlayerName(int _index)
    {
        PlayerDataManager.instance.playerName[_index] = playerName[_index].text;
        Debug.Log(playerName[_index].text);
    }

    public void UpdatePlayerName2(int _index)
    {
        // Reads from the second field set at _index + 2.
        PlayerDataManager.instance.playerName[_index] = playerName[_index + 2].text;
        Debug.Log(playerName[_index].text);
    }

    public void CheckInteractable()
    {
        // Counts names that are not the empty string; the button is enabled only if every name
        // counts.
        int count = 0;

        for(int i = 0; i < PlayerDataManager.instance.playerName.Length; i++)
        {
            if(PlayerDataManager.instance.playerName[i] != "")
            {
                count++;
                Debug.Log(PlayerDataManager.instance.playerName[i]);
            }
        }

        if (count == PlayerDataManager.instance.playerName.Length)
            playButton.interactable = true;
        else
            playButton.interactable = false;

    }

    public void InitializedData(int _index, Slider _slider)
    {
        // Slider index maps to a rule: 0 rounds, 1 round time, 2 eggs, 3 traps. Any other index is
        // ignored.
        if (_index == 0)
            _slider.value = PlayerDataManager.instance.maxRounds;
        else if (_index == 1)
            _slider.value = PlayerDataManager.instance.roundTime;
        else if (_index == 2)
            _slider.value = PlayerDataManager.instance.maxEggs;
        else if (_index == 3)
            _slider.value = PlayerDataManager.instance.maxTrap;
    }

    public void ChangeSliderText(int _index)
    {
        optionsTxt[_index].text = optionsSlider[_index].value.ToString();
        UpdatePlayerDataValues(_index, optionsSlider[_index]);
    }

    public void UpdatePlayerDataValues(int _index, Slider _slider)
    {
        // The same index mapping as InitializedData; values are truncated, so 7.8 becomes 7.
        if (_index == 0)
            PlayerDataManager.instance.maxRounds = (int)_slider.value;
        else if (_index == 1)
            PlayerDataManager.instance.roundTime = (int)_slider.value;
        else if (_index == 2)
            PlayerDataManager.instance.maxEggs = (int)_slider.value;
        else if (_index == 3)
            PlayerDataManager.instance.maxTrap = (int)_slider.value;
    }

    public void PlayButtonSound(AudioClip _clip)
    {
        AudioManager.instance.PlaySound(_clip);
    }
}
