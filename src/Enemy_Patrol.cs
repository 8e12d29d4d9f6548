/*
 * Moves _transform toward each of targets in turn at vel units per second and loops back to the
 * first. At each arrival, within minDistToTarget, it reverses dir and turns the model 180° about
 * Y.
 */
using UnityEngine;
using System.Collections;

public class Enemy_Patrol : MonoBehaviour
{

    public float vel;
    public float minDistToTarget;

    public Transform[] targets;
    int currentTarget = 0;
    public Transform _transform;
    public Transform _model;
    public int dir;

    Quaternion targetDir;

    void FixedUpdate()
    {
        _transform.position = Vector2.MoveTowards(_transform.position, targets[currentTarget].position, Time.deltaTime * vel);

        // Advancing as soon as the distance is under minDistToTarget, instead of waiting for an
        // exact match, keeps float error from stalling the patrol.
        if (Vector2.Distance(_transform.position, targets[currentTarget].position) < minDistToTarget)
        {
            currentTarget++;
            if (currentTarget >= targets.Length)
                currentTarget = 0;

            StartCoroutine(Flip());
        }
    }

    IEnumerator Flip()
    {
        dir *= -1;

        if (dir == 1)
        {
            targetDir = Quaternion.identity;
        }
        else
        {
            // The rotation (0,1,0,0) is a half-turn about Y.
            targetDir = new Quaternion(0, 1, 0, 0);
        }

        // Quaternion inequality in Unity is approximate, so the slerp loop does end even though
        // each step covers only 5×deltaTime of the remaining angle.
        while (_model.localRotation != targetDir)
        {
            _model.localRotation = Quaternion.Slerp(_model.localRotation, targetDir, Time.deltaTime * 5);
            yield return null;
        }
    }


}
