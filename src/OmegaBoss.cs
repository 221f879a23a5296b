/*
 * Runs a boss fight. FixedUpdate checks a death zone that hits the player for 15 and stops the
 * attack loop for good, then either starts a pending hand attack or counts WaitTime down and picks
 * one of three random attacks. LateUpdate arms the hand attack when the player enters a box around
 * the boss after a cooldown, caps hp at startHp, and drives the health bar and stage borders.
 * During a counter it turns damage to the boss into damage to the player plus healing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class OmegaBoss : MonoBehaviour
{
    [SerializeField] SpriteRenderer _renderer;
    [SerializeField] float WaitTime;
    [SerializeField] float BaseWaitTime;
    [Header("turrels")]
    [SerializeField] GameObject turrelAttak;
    [SerializeField] Transform[] TurrelPoses;
    [SerializeField] Transform pointDeathZone;
    [SerializeField] Vector2 sizeDeathZone;
    [SerializeField] LayerMask playerMask;
    [SerializeField] AudioSource oneShotSource;
    public bool visibleDeathZone;
    bool activateddOneShotSound;
    bool OneShot;
    [SerializeField] int firstStagehp;
    [SerializeField] int twoStageHp;
    [SerializeField] int threeStageHp;
    [SerializeField] GameObject borderFull;
    [SerializeField] GameObject border2;
    [SerializeField] GameObject border3;
    [SerializeField] Image bossBarField;
    [SerializeField] EnemyHealth health; 
    [Header("handRocket")]
    [SerializeField] GameObject rocket;
    [SerializeField] GameObject rocketInstEffect;
    [SerializeField] Transform[] RocketSpawnPoses;
    [Header("counter")]
    [SerializeField] GameObject CounterPref;
    [SerializeField] Transform CounterSpawnPos;
    [SerializeField] AudioSource staticElectric;
    bool counterUsed;
    GameObject counterInGame;

    int lasthp;
    bool lastHpGet;
    [Header("handAttak")]
    [SerializeField] GameObject[] HandAttakHits;
    [SerializeField] GameObject HandAttakSource;
    bool handAttakActivate;
    bool handAttakPlay;
    [SerializeField] Vector2 HandAttackTrigger;
    public bool visHandAttakTrigger;
    [SerializeField] float handAttakReset;
    [SerializeField] float handAttakResetStart;
    [Header("anim")]
    Animator anim;
    public bool activeBar = true;
    void Awake() 
    {
        // The UI objects are looked up by tag here, replacing any Inspector values, and stay
        // hidden until LateUpdate sees hp above 0.
        bossBarField = GameObject.FindGameObjectWithTag("BossBarFieldTvBoss").GetComponent<Image>();
        borderFull = GameObject.FindGameObjectWithTag("BossBarTvBossfull");
        border2 = GameObject.FindGameObjectWithTag("BossBarTvBoss2");
        border3 = GameObject.FindGameObjectWithTag("BossBarTvBoss3");
        anim = GetComponent<Animator>();
        bossBarField.gameObject.SetActive(false);
        borderFull.gameObject.SetActive(false);
        border2.gameObject.SetActive(false);
        border3.gameObject.SetActive(false);
    }
    void TurrelAttak()
    {
        anim.SetTrigger("Turrel");
        Instantiate(turrelAttak, TurrelPoses[0].position, Quaternion.Euler(0,0,0));
        // The second turret is rotated 180 degrees about Y, mirroring it to face the other way.
        Instantiate(turrelAttak, TurrelPoses[1].position, Quaternion.Euler(0,180,0));
    }
    /// <summary>
    /// handAttakPlay limits the sound and animation trigger to one per attack, even though
    /// FixedUpdate calls this every step while handAttakActivate is set; only offHandAttak clears
    /// both flags.
    /// </summary>
    public void AktivateHandAttak()
    {
        if(!handAttakPlay)
        {
            handAttakActivate = true;
            Instantiate(HandAttakSource);
            anim.SetTrigger("handAttak");
            handAttakPlay = true;
        }
    }
    /// <summary>
    /// hitBox indexes HandAttakHits; that entry is enabled and every other entry disabled, so one
    /// hit box is live at a time.
    /// </summary>
    public void handAttak(int hitBox)
    {
        foreach (var i in HandAttakHits)
        {
            if(i.gameObject != HandAttakHits[hitBox])
            {
                i.gameObject.SetActive(false);
            }
            else
            {
                i.gameObject.SetActive(true);
            }
        }
    }
    public void offHandAttak()
    {
        foreach (var i in HandAttakHits)
        {
            i.gameObject.SetActive(false);
        }
        handAttakActivate = false;
        handAttakPlay = false;
    }
    void HandRocketAttak()
    {
        anim.SetTrigger("handRocket");
        Instantiate(rocket, RocketSpawnPoses[0].position, Quaternion.identity);
        Instantiate(rocket, RocketSpawnPoses[1].position, Quaternion.identity);
        Instantiate(rocketInstEffect, RocketSpawnPoses[0].position, Quaternion.identity);
        Instantiate(rocketInstEffect, RocketSpawnPoses[1].position, Quaternion.identity);
    }
    /// <summary>
    /// Runs every fixed step the player stays in the death zone, so the 15 damage and the
    /// KillPlayer trigger repeat, while activateddOneShotSound limits the sound to one play.
    /// </summary>
    void KillIfDethZone(PlayerHealth player)
    {
        if(activateddOneShotSound == false)
        {
            oneShotSource.Play();
            activateddOneShotSound = true;
        }
        OneShot = true;
        player.TakeDamage(15, true);
        anim.SetTrigger("KillPlayer");
    }
    void LateUpdate() 
    {
        // A zero-distance box of HandAttackTrigger size centred on the boss; a hit arms a hand
        // attack only when the handAttakReset cooldown, counted down in FixedUpdate, is at or
        // below 0.
        var hitPlayer = Physics2D.BoxCast(transform.position, HandAttackTrigger, 0, transform.position, 0, playerMask);
        if(hitPlayer.collider != null && handAttakReset <= 0)
        {
            handAttakActivate = true;
            handAttakReset = handAttakResetStart;
        }
        // The cap runs before the fill, so heals the counter added in the previous frame never
        // push the bar past 1.
        if(health.hp > health.startHp)
        {
            health.hp = health.startHp;
        }
        // For example, hp 150 of startHp 300 fills half the bar.
        bossBarField.fillAmount = (float)health.hp / (float)health.startHp;
        if(counterInGame != null)
        {
            // On the first frame a counter exists, the static sound starts and the current hp
            // becomes the baseline.
            if(lastHpGet == false)
            {
                staticElectric.Play();
                lasthp = health.hp;
                lastHpGet = true;
            }
            // lasthp is not updated after healing, so with lasthp 300 a hit to 240 heals to 290,
            // still below, and the next frame again hurts the player and heals to 340, which the
            // cap then brings back to 300.
            if(health.hp < lasthp)
            {
                FindObjectOfType<PlayerHealth>().TakeDamage(1, false);
                health.hp += 50;
            }
        }
        else
        {
            // A destroyed counter compares equal to null, so the baseline is taken again for the
            // next counter.
            lastHpGet = false;
        }
        if(health.hp <= 0)
        {
            bossBarField.gameObject.SetActive(false);
            borderFull.gameObject.SetActive(false);
            border2.gameObject.SetActive(false);
            border3.gameObject.SetActive(false);
        }
        else if(health.hp > 0)
        {
            bossBarField.gameObject.SetActive(true);
            borderFull.gameObject.SetActive(true);
            border2.gameObject.SetActive(true);
            border3.gameObject.SetActive(true);
        }
        // The chain assumes firstStagehp > twoStageHp > threeStageHp: with 200, 100 and 0, hp 250
        // shows borderFull and hp 150 shows border2; at or below threeStageHp but above 0, all
        // three stay on from the block above.
        if(health.hp > firstStagehp)
        {
            borderFull.gameObject.SetActive(true);
            border2.gameObject.SetActive(false);
            border3.gameObject.SetActive(false);
        }
        else if(health.hp > twoStageHp)
        {
            borderFull.gameObject.SetActive(false);
            border2.gameObject.SetActive(true);
            border3.gameObject.SetActive(false);
        }
        else if(health.hp > threeStageHp)
        {
            borderFull.gameObject.SetActive(false);
            border2.gameObject.SetActive(false);
            border3.gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// counterInGame stays null during the one-second wait, so the damage mirroring starts only
    /// once the prefab is spawned.
    /// </summary>
    IEnumerator CounterAttak()
    {
        anim.SetTrigger("counter");
        yield return new WaitForSeconds(1);
        counterInGame = Instantiate(CounterPref, CounterSpawnPos.position, Quaternion.identity);
    }
    void FixedUpdate() 
    {
        handAttakReset -= Time.fixedDeltaTime;
        var hitDeathZone = Physics2D.BoxCast(pointDeathZone.position, sizeDeathZone, 0, pointDeathZone.position, 0, playerMask);
        if(hitDeathZone.collider != null)
        {
            PlayerHealth player = hitDeathZone.collider.GetComponent<PlayerHealth>();
            KillIfDethZone(player);
        }
        if(OneShot == false)
        {
                if(handAttakActivate == false)
                    {
                        if(WaitTime <= 0)
                        {
                            // The integer overload excludes the upper bound, giving 0, 1 or 2 with
                            // equal odds.
                            int randForAttak = Random.Range(0,3);
                            if(randForAttak == 0)
                            {
                                TurrelAttak();
                            }
                            else if(randForAttak == 1)
                            {
                                HandRocketAttak();
                            }
                            else if(randForAttak == 2)
                            {
                                StartCoroutine(CounterAttak());
                            }
                            // Attacks start BaseWaitTime seconds apart, and the countdown pauses
                            // while a hand attack is pending.
                            WaitTime = BaseWaitTime;
                        }
                        else
                        {
                            WaitTime -= Time.fixedDeltaTime;
                        }   
                    }
                    else
                    {
                        AktivateHandAttak();
                    }
        }
    }
    void OnDrawGizmos() 
    {
        if(visibleDeathZone == true)
        {
            Gizmos.DrawCube(pointDeathZone.position, sizeDeathZone);
        }
        if(visHandAttakTrigger == true)
        {
            
            Gizmos.DrawCube(transform.position, HandAttackTrigger);
        }
    }
}
