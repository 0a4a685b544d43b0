/*
 * Drives one launched ball. At start it takes its speed from the Controller's launch direction,
 * picks a sprite from the saved skin and mutes itself when sound is off. Wall hits count down a
 * patience counter and start a delayed speed check that removes a nearly stopped ball or pushes a
 * slow vertical speed away from zero. Any non-wall hit resets patience and cancels the check.
 * Touching a trigger that is not a bonus kills the ball, and the last ball to die sets where the
 * next volley spawns.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Ball : MonoBehaviour {

    Rigidbody2D rb;
    GameObject   Overlord;
    LevelManager lm;
    Controller   ctr;

    float        curMagn;
    bool         spCheck;
    int          patience = 10;

    AudioSource  source;

    SpriteRenderer sr;

    public Sprite pig;
    public Sprite panda;
    public Sprite koala;
    public Sprite turtle;
    public Sprite sheep;


    List<string> bonusesT = new List<string>();
	// Use this for initialization
	void Start () {
        sr   = gameObject.GetComponent<SpriteRenderer>();
        rb   = gameObject.GetComponent<Rigidbody2D>();
        Overlord = GameObject.Find("_OVERLORD");
        ctr  = Overlord.GetComponent<Controller>();
        lm   = Overlord.GetComponent<LevelManager>();
        // The Controller divides its drag vector by its length, so direction is a unit vector and
        // every ball starts at 9 units per second.
        rb.velocity   = new Vector2(ctr.direction.x * 9, ctr.direction.y * 9);
        source = gameObject.GetComponent<AudioSource>();

        SetSkin();
        bonusesT.Add("Bonus1");
        bonusesT.Add("Bonus2");
        bonusesT.Add("Bonus3");
        bonusesT.Add("Bonus4");
        bonusesT.Add("Bonus5");
        bonusesT.Add("Bonus6");

        // Sound defaults to 1, so only an explicit 0 silences this ball.
        if (PlayerPrefs.GetInt("Sound", 1) == 0) {
            source.volume = 0;
        }

    }

    void SetSkin () {
        // A name matching no case, like Default, leaves the sprite the prefab already has.
        switch (PlayerPrefs.GetString("BallSkin", "Default")) {
            case "Panda" : {
                    sr.sprite = panda;
                    break;
                }
            case "Pig" : {
                    sr.sprite = pig;
                    break;
                }
            case "Turtle" : {
                    sr.sprite = turtle;
                    break;
                }
            case "Koala" : {
                    sr.sprite = koala;
                    break;
                }
            case "Sheep" : {
                    sr.sprite = sheep;
                    break;
                }
            case "Default" : {
                    break;
                }
        }
    }

    void OnCollisionEnter2D (Collision2D col) {
        if (col.gameObject.tag == "Wall") {
            // Patience starts at 10 and is reset to 6 by non-wall hits. When it reaches 0 the ball
            // gets a 0.1 downward push and patience becomes 1, so each further wall hit in a row
            // pushes again.
            patience--;
            // Started by name so the string-based StopCoroutine below can cancel it.
            StartCoroutine("SpeedCheck");
            if (patience == 0) {
                rb.velocity = new Vector2(rb.velocity.x, rb.velocity.y - 0.1f);
                patience = 1;
            }
        }
        else {
            patience = 6;
            StopCoroutine("SpeedCheck");
        }
    }

    IEnumerator SpeedCheck () {
        yield return new WaitForSeconds(0.75f);
        // After 0.75 s, a ball with both speed components within 0.2 of zero counts as dead and is
        // removed. If only x is that small, the check ends with no change.
        if (rb.velocity.x >= -0.2f && rb.velocity.x <= 0.2f) {
            if (rb.velocity.y >= -0.2f && rb.velocity.y <= 0.2f) {
                lm.ballsDead++;

                Destroy(gameObject);
            }
            yield break;
        }

        // A vertical speed from -0.5 to 0 is pushed further down, and one between 0 and 0.5 is
        // pushed further up.
        if (rb.velocity.y >= -0.5f && rb.velocity.y <= 0.0f) {
            StartCoroutine(AdjustSpeed(rb.velocity.y, true));
            yield break;
        }

        if (rb.velocity.y > 0 && rb.velocity.y < 0.5f) {
            StartCoroutine(AdjustSpeed(rb.velocity.y, false));
        }


    }

    /// <summary>
    /// Moves vertical speed by 0.1 every 0.05 s for ten steps, 1.0 in all; for example -0.3 ends
    /// near -1.3 if nothing else acts on it.
    /// </summary>
    IEnumerator AdjustSpeed(float speed, bool negative) {

        if (negative) {
            for (int i = 0; i < 10; i++) {
                rb.velocity = new Vector2(rb.velocity.x, rb.velocity.y - 0.1f);
                yield return new WaitForSeconds(0.05f);
            }
        }
        else if (!negative) {
            for (int i = 0; i < 10; i++) {
                rb.velocity = new Vector2(rb.velocity.x, rb.velocity.y + 0.1f);
                yield return new WaitForSeconds(0.05f);
            }
        }
    }

    void OnTriggerEnter2D (Collider2D col) {
        // Any trigger not tagged Bonus1 to Bonus6 acts as a kill zone.
        if (!bonusesT.Contains(col.tag)) {
            lm.ballsDead++;
            // When this death brings the count to ballNr, the ball's x, clamped to ±3.4, becomes
            // the next spawn x; for example 4.1 gives 3.4.
            if (lm.ballsDead == lm.ballNr) {
                float newPosX = gameObject.transform.position.x;
                if (newPosX > 3.4f) {
                    newPosX = 3.4f;
                }
                if (newPosX < -3.4f) {
                    newPosX = -3.4f;
                }
                ctr.spawnPos = new Vector3(newPosX, ctr.spawnPos.y, ctr.spawnPos.z);
            }
            Destroy(gameObject);
        }
    }

}
