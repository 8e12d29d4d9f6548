using System.Collections;
using UnityEngine;

/// <summary>
/// Camera shake. Character.Death calls ShakeEffect._shake.Shake, which moves this transform by up to
/// the given amount for a moment and then puts it back.
/// </summary>
public class ShakeEffect : MonoBehaviour {

    public static ShakeEffect _shake;

    Vector3 restPosition;
    bool shaking;

    void Awake() {
        _shake = this;
    }

    public void Shake(float amount) {
        if (!shaking) {
            restPosition = transform.localPosition;
        }
        StopAllCoroutines();
        StartCoroutine(ShakeFor(0.3f, amount));
    }

    IEnumerator ShakeFor(float time, float amount) {
        shaking = true;
        float end = Time.time + time;
        while (Time.time < end) {
            transform.localPosition = restPosition + new Vector3(Random.Range(-amount, amount), Random.Range(-amount, amount), 0);
            yield return null;
        }
        transform.localPosition = restPosition;
        shaking = false;
    }
}
