/*
 * Turns screen presses into character actions. A press starts the run if the character is idle and
 * jumps otherwise. A coroutine started in Start then calls Fly every frame while mouseDown stays
 * true and clears flying when it is false.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;

public class ToucInput : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public static ToucInput _touchInput;

    /// <summary>
    /// Static, so it keeps one held state shared by all instances.
    /// </summary>
    public static bool mouseDown;

    void Awake()
    {
        _touchInput = this;
    }

    // Use this for initialization
    void Start()
    {
        StartCoroutine(Check());

    }

    /// <summary>
    /// Runs once per frame for the object's lifetime and reads mouseDown set by the pointer
    /// handlers.
    /// </summary>
    public IEnumerator Check()
    {
        while (true)
        {
            if (mouseDown)
            {
                Character._character.Fly();
            }
            else
            {
                Character._character.flying = false;
            }
            yield return null;
        }


    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (Character._character._state == Character.State.Idle)
        {
            Character._character.StartRunning();
        }
        else
        {
            Character._character.Jump();
        }

        mouseDown = true;

    }

    public void OnPointerUp(PointerEventData eventData)
    {
        mouseDown = false;
    }

    public void Restart()
    {
        InGameSceneManager._inGameSceneManager.Retry();
    }


}
