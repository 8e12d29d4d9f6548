/*
 * Pressure-plate door: each frame a circle at checkPoint tests the collideWith layers. While
 * something overlaps, the door eases toward a spot doorSize below its start (vertical) or to its
 * left, and it eases back otherwise. on holds the previous state, so the click plays once per
 * press and once per release, and the button mesh swaps between buttonModels 0 and 1.
 */
using UnityEngine;

public class Door : MonoBehaviour
{
    public Mesh[] buttonModels;

    public MeshFilter _button;
    public Transform checkPoint;
    public float radius = 0.3f;
    public LayerMask collideWith;
    public Transform door;
    public GameObject _collider;
    public float vel = 6;
    public bool isColliding;
    public float doorSize;

    Vector3 closedDoor;
    Vector3 openedDoor;
    public bool vertical;
    bool on;
    void Start()
    {
        // Both targets are fixed world positions taken once at Start, so the door must be in its
        // closed place when the scene begins.
        closedDoor = door.position;
        if (vertical)
        {
            openedDoor = new Vector3(door.position.x, door.position.y - doorSize, door.position.z);
        }
        else
        {
            openedDoor = new Vector3(door.position.x - doorSize, door.position.y, door.position.z);

        }
    }

    // Update is called once per frame
    void Update()
    {
        isColliding = Physics2D.OverlapCircle(checkPoint.position, radius, collideWith);

        if (isColliding)
        {
            if (on == false)
            {
                on = true;
                SoundManager._soundManager.PlayWallButton();
            }
            // With vel 6 at 60 fps each frame closes 10% of the remaining gap, so the motion eases
            // in.
            door.position = Vector3.Lerp(door.position, openedDoor, Time.deltaTime * vel);
            _button.mesh = buttonModels[1];
        }
        else
        {
            if (on == true)
            {
                on = false;
                SoundManager._soundManager.PlayWallButton();
            }
            door.position = Vector3.Lerp(door.position, closedDoor, Time.deltaTime * vel);
            _button.mesh = buttonModels[0];
        }
    }
}
