/*
 * Tracks an enemy's hit points and handles its death. TakeDamage subtracts the damage, shows the
 * blood effect and tints the sprite red for half a second, while fullHeal, used by EnemyBuff,
 * restores the starting value. LateUpdate checks hp every frame, so death runs at the end of the
 * frame in which hp drops to zero or below.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyHealth : MonoBehaviour
{
    [SerializeField]
    public int hp;
    [SerializeField]
    public int startHp;
    [SerializeField]
    private GameObject Self;
    [SerializeField]
    private GameObject dieEffect;

    [SerializeField]
    private GameObject DiePrefab;

    [SerializeField]
    private Color Red;
    [SerializeField]
    private Color Normal;

    [SerializeField]
    private SpriteRenderer renderer;

    public GameObject spine;

    [SerializeField]
    private GameObject BloodEffect;


    [Header("headeche")]
    [SerializeField]
    private bool headeche;
    [SerializeField]
    private GameObject sphere;

    private void Awake()
    {
        // Stores the inspector hp as the value that fullHeal restores.
        startHp = hp;
    }

    public void TakeDamage(int damage)
    {
        if (BloodEffect != null)
        {
            BloodEffect.SetActive(true);
        }
        StartCoroutine(RedColor());
        // hp can go negative, and any value at or below 0 counts as dead.
        hp -= damage;
    }
    public void fullHeal()
    {
        hp = startHp;
    }
    private void LateUpdate()
    {
        if(hp <= 0)
        {
            die();
        }
    }

    private void die()
    {
        if(spine != null)
        {
            // Detaches the spine and frees its rigidbody and collider, so it falls as a loose
            // physics object after the enemy is gone.
            spine.transform.parent = null;
            spine.gameObject.GetComponent<Rigidbody2D>().freezeRotation = false;
            spine.gameObject.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.None;
            spine.gameObject.GetComponent<BoxCollider2D>().isTrigger = false;
        }
        if(headeche)
        {
            // Unparented first so the sphere outlives Self and then shrinks away on its own.
            sphere.transform.parent = null;
            sphere.gameObject.GetComponent<EnemyBuff>().destroySphere();
        }
        Instantiate(DiePrefab, transform.position, Quaternion.identity);
        Instantiate(dieEffect, transform.position, Quaternion.identity);
        // Destroys Self, which is a serialized reference and may not be this object.
        Destroy(Self);
    }

    IEnumerator RedColor()
    {
        renderer.color = Red;
        // Every hit starts its own coroutine, so an earlier one can restore Normal while a later
        // hit's half second is still running.
        yield return new WaitForSeconds(.5f);
        renderer.color = Normal;
    }
}
