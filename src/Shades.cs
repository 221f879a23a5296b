/*
 * Scales this object to the player's scale divided by coef and copies a sprite renderer's texture
 * into a material. Both happen in the editor on validation and again every physics step.
 */
using UnityEngine;

public class Shades : MonoBehaviour
{
    public SpriteRenderer _renderer;
    public Material _MyRenderer;
    [SerializeField]
    private GameObject player;
    private Vector3 scale;
    public float coef;
    private void OnValidate()
    {
        if(_renderer.gameObject.transform.localScale.x > 0)
        {
            // Each axis is divided by coef, so a player scale of (2, 2, 1) with coef 4 gives (0.5,
            // 0.5, 0.25); a coef of zero makes the float division yield infinity.
            scale = new Vector3(player.transform.localScale.x / coef, player.transform.localScale.y / coef, player.transform.localScale.z / coef);
        }
        else
        {
            scale = new Vector3(player.transform.localScale.x / coef, player.transform.localScale.y / coef, player.transform.localScale.z / coef);
        }
        transform.localScale = scale;
        _MyRenderer.SetTexture("_Texture", _renderer.sprite.texture);
    }
    private void FixedUpdate()
    {
        if (_renderer.gameObject.transform.localScale.x > 0)
        {
            scale = new Vector3(player.transform.localScale.x / coef, player.transform.localScale.y / coef, player.transform.localScale.z / coef);
        }
        else
        {
            scale = new Vector3(player.transform.localScale.x / coef, player.transform.localScale.y / coef, player.transform.localScale.z / coef);
        }
        transform.localScale = scale;
        // Reapplying the texture every step lets sprite changes on _renderer, such as animation
        // frames, reach the material.
        _MyRenderer.SetTexture("_Texture", _renderer.sprite.texture);
    }
}
