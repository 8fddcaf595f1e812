/*
 * On start, passes the object's name without its trailing "(Clone)" to the child LandanoSprite's
 * SwitchSprite.
 */
using UnityEngine;

public class SpriteSelector : MonoBehaviour
{
    protected virtual void Start()
    {
        LandanoSprite componentInChildren = GetComponentInChildren<LandanoSprite>();
        if (componentInChildren != null)
        {
            // The last seven characters are removed whatever they are.
            componentInChildren.SwitchSprite(gameObject.name.Remove(
                gameObject.name.Length - "(Clone)".Length));
        }
    }
}
