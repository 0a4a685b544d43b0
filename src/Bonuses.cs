/*
 * Applies the six timed pickup effects. AddBonus maps 1 to 6 onto coroutines that raise damage,
 * swap the limit object for its alternate for 5 s, zero damage for 3 s, hide one side wall for 2
 * s, or add 2 to or take 1 from the level's max ball count. Several also show an effect object for
 * a while. damageMultiplier starts at the saved InitialDamage, default 1, and pickups read it for
 * the damage text.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Bonuses : MonoBehaviour {

    /* 
     * Ball damage multiplier
     * Disable Limit
     * Damage multiplier = 0
     * Disable wall
     * Increased max balls nr
     * Decreased max balls nr
     */
    public GameObject limitT;
    public GameObject limitNT;
    public GameObject leftW;
    public GameObject rightW;

    [HideInInspector]
    public int damageMultiplier;
    [HideInInspector]
    public int tempDamage;
    int initialDamage;

    LevelManager lm;

    public GameObject dmgAddedEffect;
    public GameObject dmgIsZeroEffect;
    public GameObject maxBallsIncreasedEffect;
    public GameObject maxBallsDecreasedEffect;

    // Use this for initialization
    void Start () {
        initialDamage = PlayerPrefs.GetInt("InitialDamage", 1);
        lm = gameObject.GetComponent<LevelManager>();
        damageMultiplier = initialDamage;
	}
	
    /// <summary>
    /// Numbers outside 1 to 6 start nothing. Each call starts its own coroutine, so repeated
    /// pickups overlap.
    /// </summary>
    public void AddBonus (int b) {
        if (b == 1) {
            StartCoroutine(DamageMultiplier());
        }
        if (b == 2) {
            StartCoroutine(DisableLimit());
        }
        if (b == 3) {
            StartCoroutine(DamageMultiplierZero());
        }
        if (b == 4) {
            StartCoroutine(DisableWall());
        }
        if (b == 5) {
            StartCoroutine(IncreaseMaxBalls());
        }
        if (b == 6) {
            StartCoroutine(DecreaseMaxBalls());
        }
    }

    IEnumerator DamageMultiplier() {
        // The added damage lasts. The effect hides 1 s after this pickup even if a later pickup
        // showed it again.
        damageMultiplier++;
        dmgAddedEffect.SetActive(true);
        yield return new WaitForSeconds(1.0f);
        RemoveDmgEffect();
    }

    void RemoveDmgEffect() {
        dmgAddedEffect.SetActive(false);
    }


    IEnumerator DisableLimit() {

        limitT.SetActive(false);
        limitNT.SetActive(true);
        // Overlapping pickups do not extend the time: the first one to finish restores the limit.
        yield return new WaitForSeconds(5);
        limitT.SetActive(true);
        limitNT.SetActive(false);
        StopCoroutine(DisableLimit());
    }

    IEnumerator DamageMultiplierZero() {
        // The current value is saved so it can be restored after 3 s. A second zero bonus within
        // that window keeps the value the first one saved, not the 0.
        if (!dmgIsZeroEffect.activeSelf) {
            tempDamage = damageMultiplier;
        }
        damageMultiplier = 0;
        dmgIsZeroEffect.SetActive(true);
        yield return new WaitForSeconds(3);
        dmgIsZeroEffect.SetActive(false);
        // For example damage 3 becomes 0 and is back to 3 after 3 s. A damage pickup inside the
        // window raises 0 to 1, which this restore overwrites.
        damageMultiplier = tempDamage;
        lm.damageM.text = "Damage: " + damageMultiplier;
        StopCoroutine(DamageMultiplierZero());


    }

    IEnumerator DisableWall () {
        // The int overload of Random.Range(1, 3) gives 1 or 2, so each wall is equally likely.
        int wall = Random.Range(1, 3);
        switch (wall) {
            case 1: {
                    leftW.SetActive(false);
                    yield return new WaitForSeconds(2);
                    leftW.SetActive(true);
                    yield break;
                }
            case 2: {
                    rightW.SetActive(false);
                    yield return new WaitForSeconds(2);
                    rightW.SetActive(true);
                    yield break;
                }
            default: {
                    yield break;
                }
        }
    }

    IEnumerator IncreaseMaxBalls() {
        // Max balls rise by 2 here and fall by 1 in DecreaseMaxBalls. The change lasts; only the
        // effect object is hidden after 1 s.
        lm.maxBallnr+=2;
        lm.UpdateBallText();
        maxBallsIncreasedEffect.SetActive(true);
        yield return new WaitForSeconds(1);
        maxBallsIncreasedEffect.SetActive(false);
    }


    IEnumerator DecreaseMaxBalls() {
        lm.maxBallnr--;
        lm.UpdateBallText();
        maxBallsDecreasedEffect.SetActive(true);
        yield return new WaitForSeconds(1);
        maxBallsDecreasedEffect.SetActive(false);
    }
}
