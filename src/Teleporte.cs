/*
 * Links two trigger pads so an object entering one is moved to the other. On arrival the object is
 * listed on the destination pad. While listed there, entering that pad does nothing, so it is not
 * sent straight back. Leaving a pad removes the object from that pad's list.
 */
using System.Collections.Generic;
using UnityEngine;

public class Teleporte : MonoBehaviour
{

    public GameObject otherTele;

    /// <summary>
    /// Objects that were sent to this pad and have not left its trigger yet.
    /// </summary>
    public List<GameObject> teleportedObjects = new List<GameObject>();

    void OnTriggerEnter2D(Collider2D other)
    {
        

        bool arrivedAtOther = false;
        bool arrivedHere = false;

        // Checks whether the object is listed on the partner pad.
        for (int i = 0; i < otherTele.GetComponent<Teleporte>().teleportedObjects.Count; i++)
        {

            if (otherTele.GetComponent<Teleporte>().teleportedObjects[i] == other.gameObject)
            {


                arrivedAtOther = true;

            }

        }

        for (int i = 0; i < teleportedObjects.Count; i++)
        {
            if (teleportedObjects[i] == other.gameObject)
            {
                    
                arrivedHere = true;
            }
        }

        // An object still listed here has just arrived through the partner, so it stays put.
        if (arrivedHere == true)
        {          
            return;
        }


        

        // The object is listed on the partner before it moves, so the partner's own enter event
        // ignores it.
        if (arrivedAtOther == false)
        {
            otherTele.GetComponent<Teleporte>().teleportedObjects.Add(other.gameObject);
            other.gameObject.transform.position = otherTele.transform.position;
        }

    }

    /// <summary>
    /// Leaving clears the object from this pad's list, so it can teleport from here next time.
    /// </summary>
    void OnTriggerExit2D(Collider2D other)
    {

        for (int i = 0; i < teleportedObjects.Count; i++)
        {
            if (teleportedObjects[i] == other.gameObject)
            {

                teleportedObjects.RemoveAt(i);
            }

        }

    }
}
