/*
 * Falls as a pickup at 2.5 units per second and destroys itself after a random whole number of
 * seconds. Its tag, Bonus1 to Bonus6, maps to a bonus number from 1 to 6. When any trigger touches
 * it, it passes that number to the Bonuses component, plays a sound, refreshes the damage text and
 * destroys itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BonusObject : MonoBehaviour {

    int          bonusType;
    Rigidbody2D  rb;
    Bonuses      bns;
    int          lifeSpan;
    SoundPlayer  sp;
    LevelManager lm;
	// Use this for initialization
	void Start () {
        rb   = gameObject.GetComponent<Rigidbody2D>();
        bns  = GameObject.Find("_OVERLORD").GetComponent<Bonuses>();
        lm   = GameObject.Find("_OVERLORD").GetComponent<LevelManager>();
        sp   = GameObject.Find("ObstDeathSoundHandler").GetComponent<SoundPlayer>();

        rb.velocity = new Vector2(0, -2.5f);
        // The int overload of Random.Range excludes its upper bound, so lifeSpan is 1 to 5
        // seconds.
        lifeSpan = Random.Range(1, 6);
        StartCoroutine(Suicide());
        string tag = gameObject.tag;
        switch (tag) {
            case "Bonus1": {
                    bonusType = 1;
                    break;
                }
            case "Bonus2": {
                    bonusType = 2;
                    break;
                }
            case "Bonus3": {
                    bonusType = 3;
                    break;
                }
            case "Bonus4": {
                    bonusType = 4;
                    break;
                }
            case "Bonus5": {
                    bonusType = 5;
                    break;
                }
            case "Bonus6": {
                    bonusType = 6;
                    break;
                }
            // Other tags leave bonusType at 0, which AddBonus ignores.
            default: break;
        }
    }

    void OnTriggerEnter2D () {
        bns.AddBonus(bonusType);
        sp.PlayBonusGained();
        lm.damageM.text = "Damage: " + bns.damageMultiplier;
        Destroy(gameObject);
    }

    IEnumerator Suicide () {
        yield return new WaitForSeconds(lifeSpan);
        Destroy(gameObject);
    }

}
