/*
 * Runs the llama selection screen: a sliding row of llama models the player browses, buys with
 * coins and equips, plus a row of balloon icons to equip. targetLlama is the shown llama's index
 * into both llamas and God._god._llamaCollorsData. Update slides the row toward it and turns a
 * 120-pixel horizontal drag into a one-step change. ChangeSelectedLlama then redraws the name,
 * animations, arrows and buy or select buttons. Purchases and choices are written to the shared
 * God._god state, and BuyChar saves it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class SelectLlamaScreen : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{

    public RectTransform llamaGroup;
    /// <summary>
    /// Row position Update rebuilds every frame from targetLlama.
    /// </summary>
    private Vector3 target;
    /// <summary>
    /// Index of the llama shown before the latest change. ChangeSelectedLlama resets that model,
    /// and Update compares against it to spot drag changes.
    /// </summary>
    private int lastTarget;
    public Text llamaName;

    private bool mouseDown;
    /// <summary>
    /// Pointer data kept from OnPointerDown; Update reads its x position while mouseDown is true.
    /// </summary>
    PointerEventData _eventData;

    /// <summary>
    /// Screen x where the current drag step began; it moves forward after each 120-pixel step so a
    /// long drag can step several times.
    /// </summary>
    private float lastTouchPos;

    private int targetLlama;

    public GameObject[] llamas;
    public GameObject levelGroup;

    public GameObject leftButton;
    public GameObject rightButton;

    public GameObject selectButton;
    public GameObject buyButton;
    public Text buyCost;
    public GameObject buyFx;
    public GameObject selectedtext;

    public GameObject llama;
    public GameObject mainScreen;

    public Image[] balloonsIcons;
    public Transform balloonsSelector;
    public Text unlockedLLamas;


    /// <summary>
    /// Shows whatever llama targetLlama holds when the component first runs.
    /// </summary>
    void Start()
    {
        ChangeSelectedLlama();
    }

    private void OnEnable()
    {
        SoundManager._soundManager.ButtonOk();
    }

    /// <summary>
    /// id indexes both God._god._balloons and balloonsIcons. A locked balloon is ignored with no
    /// sound; otherwise the selector moves over its icon and it becomes the equipped balloon.
    /// </summary>
    public void SelectBalloon(int id)
    {
        if(God._god._balloons[id].unlocked == false)
        {
            return;
        }
        balloonsSelector.position = balloonsIcons[id].transform.position;
        God._god.equipedBalloon = id;
        SoundManager._soundManager.ButtonOk();
    }
    /// <summary>
    /// Reapplies the main llama's skin so a choice made here shows once the screen closes.
    /// </summary>
    private void OnDisable()
    {
        llama.GetComponent<LlamaCanvas>().SetLlamaSkin();
        SoundManager._soundManager.ButtonBack();
    }

    /// <summary>
    /// Steps one llama right and redraws.
    /// </summary>
    public void AddButton()
    {
        if (targetLlama < llamas.Length)
        {
            targetLlama++;
        }
        ChangeSelectedLlama();
    }
    /// <summary>
    /// Steps one llama left, stopping at 0, and redraws.
    /// </summary>
    public void SubtractButton()
    {
        if (targetLlama > 0)
        {
            targetLlama--;
        }
        ChangeSelectedLlama();
    }

    public void ChangeSelectedLlama()
    {
        // The localization key is the llama's name wrapped in brackets, e.g. a name Blue is looked
        // up as "[Blue]".
        llamaName.text = LocalizationManager.Localize("[" + God._god._llamaCollorsData[targetLlama].name + "]");

        // The llama shown before gets the "Statue" pose and a 45 degree yaw back, undoing the spin
        // Update gave it.
        llamas[lastTarget].GetComponent<Animator>().Play("Statue");
        llamas[lastTarget].transform.localRotation = Quaternion.Euler(0, 45, 0);
        if (God._god._llamaCollorsData[targetLlama].unlocked == true)
        {
            // Layer 0 with normalized time 0 restarts the clip from its start even if it was
            // already playing.
            llamas[targetLlama].GetComponent<Animator>().Play("LlamaCanvas_2", 0, 0);
        }
        else
        {
            llamas[targetLlama].GetComponent<Animator>().Play("Locked", 0, 0);
        }

        lastTarget = targetLlama;
        // Each end hides its own arrow and shows the other; the middle shows both.
        if (targetLlama == llamas.Length - 1)
        {
            rightButton.SetActive(false);
            leftButton.SetActive(true);
        }
        else if (targetLlama == 0)
        {
            leftButton.SetActive(false);
            rightButton.SetActive(true);
        }
        else
        {
            rightButton.SetActive(true);
            leftButton.SetActive(true);
        }

        // Unlocked llamas offer Select; locked ones offer Buy with their cost shown.
        if (God._god._llamaCollorsData[targetLlama].unlocked == true)
        {
            selectButton.SetActive(true);
            buyButton.SetActive(false);
            selectedtext.SetActive(false);
        }
        else
        {
            selectButton.SetActive(false);
            buyButton.SetActive(true);
            selectedtext.SetActive(false);
            buyCost.text = God._god._llamaCollorsData[targetLlama].unlockCost.ToString();
        }
        // Runs after the lock check so the equipped llama shows only the selected text, overriding
        // either button.
        if(God._god.currentLlama == targetLlama)
        {
            selectButton.SetActive(false);
            buyButton.SetActive(false);
            selectedtext.SetActive(true);
        }
        SoundManager._soundManager.PlayDefaultButton();
    }

    /// <summary>
    /// Only when coins cover the cost: e.g. 500 coins and cost 300 leave 200. Then the llama is
    /// unlocked, skinned and equipped, and the coin display, effect, count, analytics event and
    /// buttons update. The game is saved last so the save holds every change. Otherwise a no-coins
    /// warning shows.
    /// </summary>
    public void BuyChar()
    {
        if (God._god.totalCoins >= God._god._llamaCollorsData[targetLlama].unlockCost)
        {
           
            God._god.totalCoins -= God._god._llamaCollorsData[targetLlama].unlockCost;
            God._god._llamaCollorsData[targetLlama].unlocked = true;
            llamas[targetLlama].GetComponent<LlamaSkin>().SetLlamaSkin();
            God._god.currentLlama = targetLlama;
            InitialSceneManager._initialSceneManager.SetCoins();
            BuyCharFx();
            CalaculateUnlockedLlamas();
            UnityEngine.Analytics.Analytics.CustomEvent(God._god._llamaCollorsData[targetLlama].name, new System.Collections.Generic.Dictionary<string, object>() { { "TotalCoins", God._god.totalCoins }, { "TotalMedals", God._god.totalMedals } });
            ChangeSelectedLlama();
            God._god.SaveGame();
        }
        else
        {
            LlamaWarning._llamaWarning.NoCoinsLlama();
        }
    }
    /// <summary>
    /// Turning the effect object off and on restarts it even if it was still active.
    /// </summary>
    void BuyCharFx()
    {
        buyFx.SetActive(false);
        buyFx.SetActive(true);
        SoundManager._soundManager.PlayNewLlama();
    }

    /// <summary>
    /// Equips the shown llama; the redraw then swaps its button for the selected text.
    /// </summary>
    public void SelectChar()
    {
        God._god.currentLlama = targetLlama;
        ChangeSelectedLlama();
        SoundManager._soundManager.ButtonConfirm();
    }



    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            CloseScreen();
        }

        // Each llama sits 1.9 units apart, e.g. targetLlama 3 aims the row at x = -5.7, approached
        // at 15 units per second.
        target = new Vector3(-1.9f * targetLlama, llamaGroup.position.y, llamaGroup.position.z);
        llamaGroup.position = Vector3.MoveTowards(llamaGroup.position, target, Time.deltaTime * 15f);
        // The shown llama turns 45 degrees per second until ChangeSelectedLlama resets it.
        llamas[targetLlama].transform.Rotate(0, 45 * Time.deltaTime, 0);
       
        
        // Dragging counts only between pointer down and up on this component.
        if (_eventData == null || mouseDown == false)
        {
            return;
        }

        // Moving right past 120 pixels steps to the previous llama, and moving left steps to the
        // next. E.g. with lastTouchPos 400 and the pointer at 530, 400 < 410, so targetLlama drops
        // by one and lastTouchPos becomes 530.
        if (lastTouchPos < _eventData.position.x - 120)
        {
            lastTouchPos = _eventData.position.x;
            if (targetLlama > 0)
            {
                targetLlama--;
            }
        }
        else if (lastTouchPos > _eventData.position.x + 120)

        {
            lastTouchPos = _eventData.position.x;
            if (targetLlama < llamas.Length - 1)
            {
                targetLlama++;
            }
        }

        // Redraws only when a drag step changed the index, so the button sound plays once per
        // step.
        if (targetLlama != lastTarget)
        {
            ChangeSelectedLlama();
        }





    }
    /// <summary>
    /// Hides this screen and shows the level group, llama and main screen again; the deactivation
    /// triggers OnDisable.
    /// </summary>
    public void CloseScreen()
    {
        buyFx.SetActive(false);
        levelGroup.SetActive(true);
        this.gameObject.SetActive(false);
        llama.SetActive(true);
        mainScreen.SetActive(true);
    }

    /// <summary>
    /// Activating first runs OnEnable. The carousel then starts on the equipped llama, with the
    /// unlock count and balloon icons refreshed before the redraw.
    /// </summary>
    public void OpenScreen()
    {
        buyFx.SetActive(false);
        this.gameObject.SetActive(true);
        levelGroup.SetActive(false);
        targetLlama = God._god.currentLlama;
        CalaculateUnlockedLlamas();
        SetBalloonsIcons();
        ChangeSelectedLlama();
    }

    public void SetBalloonsIcons()
    {
        // Index 0 is not touched by the loop below, so icon 0 keeps its own sprite.
        balloonsSelector.position = balloonsIcons[God._god.equipedBalloon].transform.position;
        for(int i = 1; i < God._god._balloons.Length; i++)
        {
            if(God._god._balloons[i].unlocked == true)
            {
                balloonsIcons[i].sprite = God._god._balloons[i].unlockedImage;
            }
        }
    }
    /// <summary>
    /// Counts unlocked llamas for the label, e.g. 3 of 10 shows "3/10".
    /// </summary>
    public void CalaculateUnlockedLlamas()
    {
        int c = 0;
        for(int i = 0; i < God._god._llamaCollorsData.Length; i++)
        {
            if(God._god._llamaCollorsData[i].unlocked == true)
            {
                c++;
            }
            
        }
        unlockedLLamas.text = c + "/" + God._god._llamaCollorsData.Length;
    }

    /// <summary>
    /// Records where the press began so Update can measure the drag from there.
    /// </summary>
    public void OnPointerDown(PointerEventData eventData)
    {
        mouseDown = true;
        _eventData = eventData;
        lastTouchPos = eventData.position.x;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        mouseDown = false;
    }
}
