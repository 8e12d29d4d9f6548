/*
 * Runs the settings panel: sound on/off, language choice and an external store link. The panel
 * swaps visibility with the world canvas and main group on open and close, and plays open and back
 * sounds from OnEnable and OnDisable.
 */
using UnityEngine;

public class Settings : MonoBehaviour
{
    public GameObject buttonOn;
    public GameObject buttonOff;
    public GameObject backBt;
    public GameObject front;
    public GameObject buttonRestore;

    public GameObject worldCanvas;
    public GameObject mainGroup;


    // Use this for initialization
    void OnEnable()
    {
        SoundManager._soundManager.ButtonOk();
        // The on and off buttons mirror the stored sound flag each time the panel opens.
        if (God._god.soundEnable == true)
        {
            buttonOn.SetActive(true);
            buttonOff.SetActive(false);
        }
        else
        {
            buttonOn.SetActive(false);
            buttonOff.SetActive(true);
        }

    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            CloseScreen();
        }

    }

    /// <summary>
    /// Turning sound off mutes the whole listener. Turning it on restores 0.7, the same level
    /// SoundManager sets at start. Only turning it on plays a click.
    /// </summary>
    public void SoundSwitch()
    {
        if (God._god.soundEnable == true)
        {
            AudioListener.volume = 0;
            God._god.soundEnable = false;
            buttonOn.SetActive(false);
            buttonOff.SetActive(true);

        }
        else
        {
            SoundManager._soundManager.ButtonOk();
            AudioListener.volume = 0.7f;
            God._god.soundEnable = true;
            buttonOn.SetActive(true);
            buttonOff.SetActive(false);


        }
    }
    public void QuametraGamesProfile()

    {
        Application.OpenURL("market://details?id=com.example.othergame");
    }

    /// <summary>
    /// Passes the language index to God._god after a click sound.
    /// </summary>
    public void SetLanguage(int i)
    {
        SoundManager._soundManager.ButtonOk();
        God._god.ChangeLanguage(i);
    }

    void OnDisable()
    {
        SoundManager._soundManager.ButtonBack();
    }
    /// <summary>
    /// Restores the world canvas and main group; deactivating this panel plays the back sound via
    /// OnDisable.
    /// </summary>
    public void CloseScreen()
    {
        worldCanvas.SetActive(true);
        mainGroup.SetActive(true);
        this.gameObject.SetActive(false);
    }

    public void OpenScreen()
    {
        this.gameObject.SetActive(true);
        mainGroup.SetActive(false);
        worldCanvas.SetActive(false);
    }


}
