/*
 * Copies the sprite's texture into the material's _Texture property, once at start or, with Always
 * set, every physics step so sprite changes are followed.
 */
using UnityEngine;

public class SetMainTex : MonoBehaviour
{
    [SerializeField]
    private bool Always;
    SpriteRenderer _renderer;
    private void Start()
    {
        _renderer = GetComponent<SpriteRenderer>();
        if (!Always)
        {
            _renderer.material.SetTexture("_Texture", _renderer.sprite.texture);
        }
    }
    private void FixedUpdate()
    {
        if (Always)
        {
            _renderer.material.SetTexture("_Texture", _renderer.sprite.texture);
        }
    }
}
