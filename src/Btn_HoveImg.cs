/*
 * Turns obj_img on while this object is pressed and off on release, skipping redundant changes.
 */
using UnityEngine;
public class Btn_HoveImg : MonoBehaviour
{
    public UISprite obj_img;

    void OnPress(bool isPressed)
    {
        bool v = false;
        if (isPressed)
            v = true;
        if (obj_img != null && obj_img.enabled != v)
        {
            obj_img.enabled = v;
        }
    }
}
