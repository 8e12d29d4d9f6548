/*
 * Scrolls a material's texture diagonally by 0.015 per physics step and snaps it back to zero once
 * the x offset reaches 1.
 */
using UnityEngine;

public class CrazyFx : MonoBehaviour
{
    public Material _mat;
    
    Vector2 offsetAmount = new Vector2(0.015f, 0.015f);

    void FixedUpdate()
    {
        _mat.mainTextureOffset += offsetAmount;
        if(_mat.mainTextureOffset.x >= 1)
        {
            _mat.mainTextureOffset = Vector2.zero;
        }
    }
}
