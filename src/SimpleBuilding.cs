/*
 * Destructible ground target. Start sets hp to hpMax, and ishit subtracts damage when a qualifying
 * player shot reaches it. Update notices hp at or below zero once: it adds pointValue to
 * sysControl's score, raises achievements for flagged buildings, sets the animator to dead and
 * starts the explosion. The dead flag stops repeated scoring and further damage.
 */
using UnityEngine;
using System.Collections;

public class simpleBuilding : MonoBehaviour
{
    protected float hp;
    public int hpMax = 10;
    protected bool dead;
    protected float timeAcc;
    /// <summary>
    /// target and fireDelay are not read here; smallTurret uses them for aiming and shot timing.
    /// </summary>
    public Vector2 target;
    public float fireDelay = 5.5f;

    public bool lootCave = false;
    public bool nessie = false;

    protected sysControl system;
    protected GameObject controlBit;
    protected Animator anim;

    public GameObject[] explosionArray;
    public AudioSource[] explosionAudioArray;
    public int pointValue = 500;

    void Start()
    {
        system = FindObjectOfType<sysControl>();
        anim = gameObject.GetComponent<Animator>();
        hp = hpMax;
    }

    void Update()
    {
        if (hp <= 0.0f && !dead)
        {
            if (lootCave == true)
            {
                AchievementManager.BroadcastUnlock(AchievementIndex.KILL_CAVE);
            }

            if (nessie == true)
            {
                AchievementManager.BroadcastUnlock(AchievementIndex.KILL_MONSTER);
            }


            system.score += pointValue;
            anim.SetBool("dead", true);

            gameObject.tag = "Untagged";
            StartCoroutine(exploding());
            dead = true;
        }
    }

    /// <summary>
    /// Plays sources 0, 2, 1, 3, 4, 5 in that order twice, 2.3 seconds in all, so the array needs
    /// at least six entries.
    /// </summary>
    IEnumerator explodingAudio()
    { 
        explosionAudioArray[0].Play();
        yield return new WaitForSeconds(0.2f);
        explosionAudioArray[2].Play();
        yield return new WaitForSeconds(0.1f);
        explosionAudioArray[1].Play();
        yield return new WaitForSeconds(0.2f);
        explosionAudioArray[3].Play();
        yield return new WaitForSeconds(0.3f);
        explosionAudioArray[4].Play();
        yield return new WaitForSeconds(0.2f);
        explosionAudioArray[5].Play();
        yield return new WaitForSeconds(0.3f);

        explosionAudioArray[0].Play();
        yield return new WaitForSeconds(0.2f);
        explosionAudioArray[2].Play();
        yield return new WaitForSeconds(0.1f);
        explosionAudioArray[1].Play();
        yield return new WaitForSeconds(0.2f);
        explosionAudioArray[3].Play();
        yield return new WaitForSeconds(0.3f);
        explosionAudioArray[4].Play();
        yield return new WaitForSeconds(0.2f);
        explosionAudioArray[5].Play();

        yield return null;
    }

    /// <summary>
    /// Shows the first explosion object and starts six overlapping audio sequences 0.5 s apart. At
    /// 3.5 s loop is cleared on all six sources, while the last sequence, begun at 2.5 s, plays
    /// until about 4.8 s.
    /// </summary>
    public IEnumerator exploding()
    {
        explosionArray[0].SetActive(true);
        StartCoroutine(explodingAudio());
        yield return new WaitForSeconds(0.5f);
        StartCoroutine(explodingAudio());
        yield return new WaitForSeconds(0.5f);
        StartCoroutine(explodingAudio());
        yield return new WaitForSeconds(0.5f);
        StartCoroutine(explodingAudio());
        yield return new WaitForSeconds(0.5f);
        StartCoroutine(explodingAudio());
        yield return new WaitForSeconds(0.5f);
        StartCoroutine(explodingAudio());
        yield return new WaitForSeconds(1.0f);


        explosionAudioArray[0].loop = false;
        explosionAudioArray[1].loop = false;
        explosionAudioArray[2].loop = false;
        explosionAudioArray[3].loop = false;
        explosionAudioArray[4].loop = false;
        explosionAudioArray[5].loop = false;


        yield return null;
    }

    public bool ishit(GameObject collider, float damage = 1.0f)
    {
        
        // Only a weapon_p shot whose WeaponShot has a shipID other than -1 and a team other than 1
        // counts; the method returns true only when damage was applied.
        if (collider.tag == "weapon_p" && !dead)
        {
            WeaponShot sScript = collider.GetComponent<WeaponShot>();
            if (sScript != null && sScript.shipID != -1 && sScript.team != 1)
            {
                hp -= damage;
                if (sScript.destroyOnShipImpact)
                {
                    sScript.OnSDestroy();
                }
                return true;
            }
        }
        return false;
    }
}
