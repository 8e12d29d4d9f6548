/*
 * Drives the world carousel: a horizontal drag with mouse button 0 slides a group of world
 * objects, and releasing settles on the nearest one. FixedUpdate turns the drag into a fractional
 * targetWorld at 200 pixels per world, rounds and clamps it to currentZoomed, and eases worldGroup
 * toward the matching x. When currentZoomed changes, ChangeSelected resizes the worlds and their
 * squares and stores the new index in God._god.currentWorld. SetSideSelection does the same
 * silently and also sets where the carousel rests.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class SelectWorldScreen : MonoBehaviour
{

    /// <summary>
    /// Set in Awake so other code can reach the carousel.
    /// </summary>
    public static SelectWorldScreen _selectWorldscreen;

    /// <summary>
    /// With maxValue, bounds the x that worldGroup is allowed to aim for.
    /// </summary>
    public float minValue;
    public float maxValue;
    /// <summary>
    /// Fractional world index being aimed at; between worlds while dragging, a whole number at
    /// rest.
    /// </summary>
    public float targetWorld;

    private Vector3 target;

    public Transform worldGroup;
    private Vector3 startPosition;

    /// <summary>
    /// World that was focused before the current one; FixedUpdate compares it with currentZoomed to
    /// detect a change.
    /// </summary>
    public int lastZoomed;
    public int currentZoomed;
    
    public GameObject[] _worlds;

    /// <summary>
    /// Whole-number world the carousel rests on; a drag is measured as an offset from it.
    /// </summary>
    private int selectedWorld;
    private Vector3 localPoint;
    private RectTransform cachedRectTransform;
    float lastTouchPos;
    /// <summary>
    /// Static, so other code can tell whether the carousel is being dragged.
    /// </summary>
    public static bool mouseDown;

    /// <summary>
    /// Full scale the focused world grows toward; unfocused worlds are set to 0.7 in
    /// ChangeSelected.
    /// </summary>
    Vector3 vectorZoom = Vector3.one;

    public GameObject[] squares;
    public GameObject particlesUnlock;

    void Awake()
    {
        _selectWorldscreen = this;
    }
    // Use this for initialization
    void Start()
    {
        // Captured once so every target x is an offset from the group's starting place.
        startPosition = worldGroup.transform.position;
        // Focuses world 1 with world 0 shrunk and makes world 1 the rest position, without the
        // click sound.
        SetSideSelection(0, 1);
    }

    // Update is called once per frame
    void FixedUpdate()
    {
        // Escape quits only while the warning popup is hidden.
        if (Input.GetKeyDown(KeyCode.Escape) && LlamaWarning._llamaWarning.gameObject.activeSelf == false)
        {
            Application.Quit();
        }


        // The first frame with the button held records the drag start. The first frame after
        // release commits the nearest world as the new rest position.
        if (Input.GetMouseButton(0))
        {
            if (mouseDown == false)
            {
                mouseDown = true;
                lastTouchPos = Input.mousePosition.x;
            }
        }
        else
        {
            if (mouseDown == true)
            {
                lastTouchPos = Input.mousePosition.x;
                mouseDown = false;
                selectedWorld = currentZoomed;
            }
        }



        if (mouseDown == true)
        {
            // Example: resting on world 2 and dragged 250 pixels left gives 2 + 1.25 = 3.25, which
            // rounds to world 3.
            targetWorld = selectedWorld + (lastTouchPos - Input.mousePosition.x) / 200f;
        }
        else
        {
            targetWorld = selectedWorld;
        }


        currentZoomed = Mathf.RoundToInt(targetWorld);

        // Keeps the focused index inside _worlds even when a drag runs past either end.
        if (currentZoomed <= 0)
        {
            currentZoomed = 0;
        }
        else if (currentZoomed >= _worlds.Length - 1)
        {
            currentZoomed = _worlds.Length - 1;
        }

        // Worlds are 2.99 units apart, e.g. targetWorld 3.25 aims 9.7175 units left of the start.
        target = new Vector3(targetWorld * -2.99f + startPosition.x, startPosition.y, startPosition.z);

        if (target.x > maxValue)
        {
            target = new Vector3(maxValue, startPosition.y, startPosition.z);
        }
        else if (target.x < minValue)
        {
            target = new Vector3(minValue, startPosition.y, startPosition.z);
        }

        // Each step covers a fifth of the remaining gap, so the slide slows as it nears the
        // target.
        float step = Mathf.Abs(target.x - worldGroup.position.x) / 5;
        worldGroup.position = Vector3.MoveTowards(worldGroup.position, target, step);



        // The focused world eases toward full scale each step.
        _worlds[currentZoomed].transform.localScale = Vector3.Slerp(_worlds[currentZoomed].transform.localScale, vectorZoom, Time.deltaTime * 15);
        _worlds[currentZoomed].transform.position = Vector3.Slerp(_worlds[currentZoomed].transform.position, new Vector3(_worlds[currentZoomed].transform.position.x, _worlds[currentZoomed].transform.position.y, _worlds[currentZoomed].transform.position.z), Time.deltaTime * 15);

        // Reacts only on the step the focused world changes, then remembers it for the next
        // comparison.
        if (currentZoomed != lastZoomed)
        {
            ChangeSelected(lastZoomed, currentZoomed);
            lastZoomed = currentZoomed;

        }
    }

    /// <summary>
    /// Plays the unlock sound and restarts the unlock particles by toggling them off and on.
    /// </summary>
    public void UnlockWorld()
    {
        SoundManager._soundManager.PlayUnlockLevel();
        particlesUnlock.SetActive(false);
        particlesUnlock.SetActive(true);
    }

    void OnEnable()
    {
        particlesUnlock.SetActive(false);
    }

    /// <summary>
    /// l is the world losing focus and c the one gaining it. l shrinks to 0.7 and c's square grows
    /// to 3x. WorldCanvas hooks run only on worlds that have that component.
    /// </summary>
    public void ChangeSelected(int l, int c)
    {
        God._god.currentWorld = c;
        _worlds[l].transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);

        if (_worlds[c].GetComponent<WorldCanvas>() != null)
        {
            _worlds[c].GetComponent<WorldCanvas>().SelectWorld();
        }
        if (_worlds[l].GetComponent<WorldCanvas>() != null)
        {
            _worlds[l].GetComponent<WorldCanvas>().DeselectWorld();
        }
        squares[l].transform.localScale = Vector3.one;
        squares[c].transform.localScale = new Vector3(3.0f, 3.0f, 3.0f);

        SoundManager._soundManager.PlayDefaultButton();
    }

    /// <summary>
    /// Same as ChangeSelected but silent, and it also moves the rest position to c so FixedUpdate
    /// settles there.
    /// </summary>
    public void SetSideSelection(int l, int c)
    {
        God._god.currentWorld = c;
        _worlds[l].transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);

        if (_worlds[c].GetComponent<WorldCanvas>() != null)
        {
            _worlds[c].GetComponent<WorldCanvas>().SelectWorld();
        }
        if (_worlds[l].GetComponent<WorldCanvas>() != null)
        {
            _worlds[l].GetComponent<WorldCanvas>().DeselectWorld();
        }
        squares[l].transform.localScale = Vector3.one;
        squares[c].transform.localScale = new Vector3(3.0f, 3.0f, 3.0f);
        selectedWorld = c;
    }

    /// <summary>
    /// Jumps the group to the last computed target instead of easing.
    /// </summary>
    public void SnapDirectToPosition()
    {
        worldGroup.position = target;
    }

    /// <summary>
    /// Ends any drag in progress and rests on the focused world, so enabling again does not resume
    /// a stale drag.
    /// </summary>
    void OnDisable()
    {
        lastTouchPos = Input.mousePosition.x;
        mouseDown = false;
        selectedWorld = currentZoomed;
    }
    


}
