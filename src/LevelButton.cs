/*
 * Shows one level button of the current world from God's level data. Locked levels are greyed,
 * chained and not clickable; unlocked ones show the relic once the llama is taken. The trophy
 * images are coloured from currentTrofy. Clicking picks the mode and hands the id to
 * InitialSceneManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelButton : MonoBehaviour {

    public int id;

    public Color[] _trofyColors;         //0 none, 1 bronze, 2 silver, 3 gold;

    Button _button;

    public Image[] trofy;
    public GameObject relic;
    public GameObject chain;
    public Image back;

    // Use this for initialization
    void Awake() {
        _button = gameObject.GetComponent<Button>();
    }

    public void SetButtons() {              //call when levelSelector.worldID is called
        gameObject.SetActive(true);
        if (God._god._wordsData[God._god.currentWorld].levelsData[id].unlocked) {
            if (God._god._wordsData[God._god.currentWorld].levelsData[id].llama) {
                relic.SetActive(true);
                chain.SetActive(false);
            }
            else {
                relic.SetActive(false);
                chain.SetActive(false);
            }
            back.color = Color.white;
            _button.interactable = true;
        }
        else {                  //if is llamaBlocked
            relic.SetActive(false);
            chain.SetActive(true);
            _button.interactable = false;
            back.color = Color.gray;
        }

        // Slot k (0 to 2) takes colour k+1 when currentTrofy is at most k+1, and colour 0
        // otherwise. So a currentTrofy of 1 colours all three slots, 3 colours only the last, and
        // 4 clears them all.
        if (God._god._wordsData[God._god.currentWorld].levelsData[id].currentTrofy != 4) {
            for (int i = 3; i > 0; i--) {
                if (God._god._wordsData[God._god.currentWorld].levelsData[id].currentTrofy <= i) {
                    trofy[i-1].color = _trofyColors[i];
                }
                else {
                    trofy[i-1].color = _trofyColors[0];
                }
            }
        }
        else {
            for (int i = 0; i < 3; i++) {
                trofy[i].color = _trofyColors[0];
            }
        }
    }

    /// <summary>
    /// Levels whose llama is already taken open in time attack.
    /// </summary>
    public void PlayThisLevel() {
        if (God._god._wordsData[God._god.currentWorld].levelsData[id].llama) {
            God._god.timeAtack = true;
        }
        else {
            God._god.timeAtack = false;
        }


        SoundManager._soundManager.ButtonConfirm();
        InitialSceneManager._initialSceneManager.SelectLevel(id);       //selects level based on button id
    }
}
