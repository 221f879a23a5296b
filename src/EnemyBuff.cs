/*
 * Healing sphere that sets every collider on the chosen layers inside its circle back to full
 * health each frame. The circle radius and the light radius both follow the transform's x scale.
 * After destroySphere is called, the scale shrinks each fixed step until it reaches zero and the
 * object is destroyed.
 */
using UnityEngine;
using UnityEngine.Rendering.Universal;

public class EnemyBuff : MonoBehaviour
{
    public bool visibleGizmos;

    [SerializeField]
    private float sizeCoeff;
    [SerializeField]
    private LayerMask layerMask;

    private float localScale;
    [SerializeField]
    private float DestroyTime;
    private bool destroying;

    [SerializeField]
    private Light2D light;
    [SerializeField]
    private float lightCoeff;


    private void Start()
    {
        // Float copy of the scale that the shrink steps reduce.
        localScale = transform.localScale.x;
    }

    private void OnValidate()
    {
        // Keeps the light radius matched to the scale when values change in the editor.
        light.pointLightOuterRadius = transform.localScale.x * lightCoeff;
    }


    private void FixedUpdate()
    {
        if(destroying)
        {
            // DestroyTime acts as a shrink rate per second; e.g. scale 2 at rate 4 reaches 0 after
            // 0.5 s.
            localScale -= Time.fixedDeltaTime * DestroyTime;
            transform.localScale = new Vector3(localScale, localScale, localScale);

            if(transform.localScale.x <= 0)
            {
                Destroy(gameObject);
            }
        }
    }

    private void LateUpdate()
    {
        light.pointLightOuterRadius = transform.localScale.x * lightCoeff;
        // Radius is scale divided by sizeCoeff, e.g. scale 3 and coeff 2 gives 1.5; a distance of
        // 0 makes this an overlap test.
        RaycastHit2D[] hits = Physics2D.CircleCastAll(transform.position, transform.localScale.x / sizeCoeff, transform.position, 0, layerMask);
        foreach (var hit in hits)
        {
            if(hit.collider != null)
            {
                // Assumes every collider on these layers carries an EnemyHealth.
                hit.collider.gameObject.GetComponent<EnemyHealth>().fullHeal();
            }
        }
    }

    /// <summary>
    /// Called by EnemyHealth when a headeche enemy dies, after it has unparented the sphere.
    /// </summary>
    public void destroySphere()
    {
        destroying = true;
    }

    private void OnDrawGizmos()
    {
        if(visibleGizmos)
        {
            Gizmos.color = Color.blue;
            Gizmos.DrawWireSphere(transform.position, transform.localScale.x/sizeCoeff);
        }
        
    }
}
