/*
 * Tracks the player's hit points and heart display and runs the active abilities: parry, a
 * two-press teleport, dash, heal-on-hit and an ultimate. FixedUpdate refills the cooldown images,
 * moves the dash, clamps health and redraws the hearts, while LateUpdate checks for death and
 * reads the ability keys. An ability is ready only when its Image fillAmount is exactly 1, which
 * works because Unity clamps fillAmount to 0..1. PlayerController feeds hits in through Heal and
 * the ult fill, and reads ultVel to freeze its own input.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PlayerHealth : MonoBehaviour
{
    public int TakeDamageCoeff;
    [SerializeField]
    GameObject DieScreen;
    [SerializeField]
    int MaxHp;
    [SerializeField]
    int curHp;
    [SerializeField]
    Sprite fullHp;
    [SerializeField]
    Sprite emptyHp;
    [SerializeField]
    Image[] Herts;
    float frameUnDamagebl;
    [SerializeField]
    float UnDamageblTime;
    [SerializeField]
    Color normal;
    [SerializeField]
    Color frame;

    /// <summary>
    /// Fetched with GetComponent on every access.
    /// </summary>
    PlayerController playerController { get => gameObject.GetComponent<PlayerController>(); }

    /// <summary>
    /// Set by a parry press and cleared by the next hit that does not bypass it, or by OffParry.
    /// </summary>
    bool parry = false;

    [Space(10)]
    [Header("abilityes")]
    [Header("Parry")]
    Animator anim;
    [SerializeField]
    GameObject parrySource;
    [SerializeField]
    GameObject parryResetSource;
    Image parryIcon;
    [SerializeField]
    float resetParryTime;
    [SerializeField]
    Color resetColor;
    [SerializeField]
    Color activeColor;
    [SerializeField]
    float Emmision;
    bool ResetSoundPlaying = false;

    [Space(10)]
    [Header("Teleport")]
    [SerializeField]
    GameObject teleportpointSpawn;
    GameObject _teleportpointSpawn;
    [SerializeField]
    GameObject TpEffect;
    [SerializeField]
    Image TpImage;
    [SerializeField]
    float resetTpSpeed;
    float DistanceToTeleport;
    [SerializeField]
    float NormalDistamceToTeleport;
    Vector3 camPosLast;
    [SerializeField]
    GameObject tpSound;

    [Space(10)]
    [Header("dash")]
    [SerializeField]
    float DashStreight;
    [SerializeField]
    float DashTime;
    [SerializeField]
    float StartDashTime;
    [SerializeField]
    Image DashImage;
    [SerializeField]
    float DashResetSpeed;
    [SerializeField]
    GameObject DashEffect;
    [SerializeField]
    AudioSource DashSound;
    [HideInInspector]
    public bool dashing;

    [Space(15)]
    [Header("Heal")]
    [SerializeField]
    int NeedHitForHeal;
    [SerializeField]
    AudioSource HealHeartSound;
    int CurrentHitForHeal;

    [Header("Ult")]
    public Image FirstCharUltFill;
    public float salaryForHit;
    [SerializeField]
    float needToUseFirstCharUlt;
    public bool ultVel = false;
    [SerializeField]
    GameObject Spine;
    Vector2 lastPosUlt;

    void Start()
    {
        // Objects tagged FirstCharUltFill and ParryIcon, each with an Image, must exist when the
        // scene starts.
        FirstCharUltFill = GameObject.FindGameObjectWithTag("FirstCharUltFill").GetComponent<Image>();
        parryIcon = GameObject.FindGameObjectWithTag("ParryIcon").GetComponent<Image>();
        anim = GetComponent<Animator>();
    }
    public void OffParry()
    {
        parry = false;
    }
    private void LateUpdate()
    {
        // die runs again on every LateUpdate while health stays at or below zero.
        if(curHp <= 0)
        {
            die();
        }

        FirstCharAbility();
    }

    private void FixedUpdate()
    {
        // Refill rates are per second: DashResetSpeed 0.5 refills from empty in 2 seconds.
        DashImage.fillAmount += Time.fixedDeltaTime * DashResetSpeed;
        TpImage.fillAmount += Time.fixedDeltaTime * resetTpSpeed;
        parryIcon.fillAmount += Time.fixedDeltaTime * resetParryTime;

        if(dashing == true)
        {
            if(DashTime > 0)
            {
                // Velocity is zeroed before each push so the dash speed does not stack; the push
                // sign follows the x scale, that is, the facing.
                playerController._rb.velocity = new Vector2(0, 0);
                playerController._rb.AddForce(Vector2.right * transform.localScale.x * DashStreight);
                DashTime -= Time.fixedDeltaTime;
            }
            else
            {
                dashing = false;
                // Restoring DashTime gives the next dash the same length.
                DashTime = StartDashTime;
            }
        }

        //health
        if (curHp > MaxHp)
        {
            curHp = MaxHp;
        }


        // MaxHp is capped after curHp, so a lowered MaxHp trims curHp on the next step.
        if (MaxHp > Herts.Length)
        {
            MaxHp = Herts.Length;
        }

        for (int i = 0; i < Herts.Length; i++)
        {
            // Heart i is full when curHp > i and hidden when i >= MaxHp. With curHp 3, MaxHp 5 and
            // six hearts, three are full, two are empty and one is hidden.
            if (curHp > i)
            {
                Herts[i].sprite = fullHp;
            }
            else
            {
                Herts[i].sprite = emptyHp;
            }

            if (i >= MaxHp)
            {
                Herts[i].gameObject.SetActive(false);
            }
            else
            {
                Herts[i].gameObject.SetActive(true);
            }
        }

        // Invulnerability countdown; TakeDamage applies damage only once this has reached zero or
        // below.
        frameUnDamagebl -= Time.fixedDeltaTime;
    }

   void FirstCharAbility()
    {
        // UltUse also resets ultVel to false once the ult animation has ended and the player may
        // move.
        if(anim.GetCurrentAnimatorStateInfo(0).IsName("FirstCharUlt") == false && playerController.CanMoove == true)
        {
            UltUse();
        }
        
        // Teleport, parry and dash are locked while the ult holds the player.
        if (playerController.CanMoove && ultVel == false)
        {
            if(_teleportpointSpawn != null)
            {
                // Moving farther than NormalDistamceToTeleport from the marker snaps the player
                // back to it, just as a second A press does.
                DistanceToTeleport = Vector2.Distance(transform.position, _teleportpointSpawn.transform.position);
            }

            //teleport
            if (DistanceToTeleport > NormalDistamceToTeleport && _teleportpointSpawn != null)
            {
                AbilityTeleportUse();
            }

            if (Input.GetKeyDown(KeyCode.A))
            {
                // The first press needs a full TpImage. It drops a marker and remembers the camera
                // position so the return can restore the view.
                if (_teleportpointSpawn == null && TpImage.fillAmount == 1)
                {
                    _teleportpointSpawn = Instantiate(teleportpointSpawn, transform.position, Quaternion.identity);
                    camPosLast = Camera.main.transform.position;
                }
                else if(_teleportpointSpawn != null)
                {
                    AbilityTeleportUse();
                }

            }

            //parry
            if(parryIcon.fillAmount < 1)
            {
                // Emmision scales the colour to brighten the icon's material.
                parryIcon.material.SetColor("_Color", resetColor * Emmision);
            }
            else if(parryIcon.fillAmount == 1)
            {
                // ResetSoundPlaying lets the ready sound spawn once per refill; using the parry
                // clears it.
                if (ResetSoundPlaying == false)
                {
                    Instantiate(parryResetSource, transform.position, Quaternion.identity);
                    ResetSoundPlaying = true;
                }
                parryIcon.material.SetColor("_Color", activeColor * Emmision);
            }
            // The parry stays armed until the next damaging hit or OffParry, with no timeout here.
            if (Input.GetKeyDown(KeyCode.S) && parryIcon.fillAmount == 1)
            {
                parryIcon.fillAmount = 0;
                parry = true;
                anim.SetTrigger("Parry");
                ResetSoundPlaying = false;
            }

            //dash
            if (Input.GetKeyDown(KeyCode.C) && DashImage.fillAmount == 1)
            {
                // Starts the dash that FixedUpdate drives until DashTime runs out; the effect is
                // parented to the player so it follows.
                dashing = true;
                anim.SetTrigger("Dash");
                DashImage.fillAmount = 0;
                Instantiate(DashEffect, transform.position, Quaternion.identity, transform);
                DashSound.Play();
            }

            if (ultVel == true)
            {
                gameObject.GetComponent<Rigidbody2D>().velocity = new Vector2(0f, 0f);
            }
        }

        // While the ult runs, the body is held at the position stored by activateUltVelocity.
        if (ultVel == true)
        {
            gameObject.GetComponent<Rigidbody2D>().velocity = new Vector2(0f, 0f);
            transform.position = lastPosUlt;
        }
    }

    public void TakeDamage(int damage, bool NoBaseOneShot = false)
    {
        // The bypass path ignores parry, invulnerability, dashing and TakeDamageCoeff.
        if (NoBaseOneShot)
        {
            curHp -= damage;
        }
        else
        {
            if (parry == false)
            {
                if (frameUnDamagebl <= 0 && dashing == false)
                {
                    StartCoroutine(FrameUnDamagebl());
                    // Damage is multiplied: damage 1 with TakeDamageCoeff 2 removes two hearts.
                    curHp -= damage * TakeDamageCoeff;
                    frameUnDamagebl = UnDamageblTime;
                }
            }
            else
            {
                // A parried hit costs no health but uses up the parry and still grants
                // invulnerability.
                OffParry();
                Instantiate(parrySource, transform.position, Quaternion.identity);
                StartCoroutine(FrameUnDamagebl());
                frameUnDamagebl = UnDamageblTime;
            }
        }
    }

    

    void die()
    {
        foreach(Image hrt in Herts)
        {
            hrt.sprite = emptyHp;
        }

        DieScreen.SetActive(true);
        // Locking movement makes PlayerController pin the body where it stood.
        gameObject.GetComponent<PlayerController>().CanMoove = false;
    }

    IEnumerator FrameUnDamagebl()
    {
        // Blinks three times at half a second per phase, 2.5 s in all, independent of
        // UnDamageblTime.
        gameObject.GetComponent<SpriteRenderer>().color = frame;
        yield return new WaitForSeconds(0.5f);
        gameObject.GetComponent<SpriteRenderer>().color = normal;
        yield return new WaitForSeconds(0.5f);
        gameObject.GetComponent<SpriteRenderer>().color = frame;
        yield return new WaitForSeconds(0.5f);
        gameObject.GetComponent<SpriteRenderer>().color = normal;
        yield return new WaitForSeconds(0.5f);
        gameObject.GetComponent<SpriteRenderer>().color = frame;
        yield return new WaitForSeconds(0.5f);
        gameObject.GetComponent<SpriteRenderer>().color = normal;
    }
    void AbilityTeleportUse()
    {
        Instantiate(tpSound);
        // Returns the camera to where it was when the marker was placed. The marker must carry
        // UnLoopingParticles, and only the reference to it is dropped here, not the object.
        Camera.main.transform.position = camPosLast;
        TpImage.fillAmount = 0;
        Instantiate(TpEffect, transform.position, Quaternion.identity);
        transform.position = _teleportpointSpawn.transform.position;
        _teleportpointSpawn.GetComponent<UnLoopingParticles>().Unloop();
        _teleportpointSpawn = null;
    }

    public void Heal()
    {
        // Every NeedHitForHeal + 1 enemy hits restore one heart: with 3, hits one to three count
        // up and the fourth heals. At full health the count restarts.
        if (curHp < MaxHp)
        {
            if (CurrentHitForHeal >= NeedHitForHeal)
            {
                HealHeartSound.Play();
                curHp++;
                CurrentHitForHeal = 0;
            }
            else
            {
                CurrentHitForHeal++;
            }
        }
        else
        {
            CurrentHitForHeal = 0;
        }
    }

    void UltUse()
    {
        if (anim.GetCurrentAnimatorStateInfo(0).IsName("FirstCharUlt") == true)
        {
            ultVel = true;
        }
        else
        {
            ultVel = false;
        }

        // W needs enough stored fill and no attack state; the cost is subtracted, so surplus fill
        // carries over.
        if(FirstCharUltFill.fillAmount >= needToUseFirstCharUlt && Input.GetKeyDown(KeyCode.W))
        {
            if(playerController.attackUp == false && playerController.attackRight == false && playerController.attackDown == false)
            {
                anim.SetTrigger("Ult");
                FirstCharUltFill.fillAmount -= needToUseFirstCharUlt;
            }
        }
    }

    public void activateUltVelocity()
    {
        // Stores the spot that FirstCharAbility pins the player to while ultVel is true.
        lastPosUlt = transform.position;
        ultVel = true;
    }

    public void CastArrow()
    {
        var arrow = Instantiate(Spine, transform.position, Quaternion.identity);

        // When the player faces the other way, the projectile is mirrored and its Spine speed
        // reversed.
        if(transform.localScale.x < 0)
        {
            arrow.transform.localScale = new Vector2(arrow.transform.localScale.x * -1, arrow.transform.localScale.y);
            arrow.GetComponent<Spine>().speed *= -1;
        }

    }

}
