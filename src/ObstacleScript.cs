/*
 * Gives a block hit points shown on a child TextMesh, takes damage on each 2D collision and
 * destroys the block at zero, adding score and raising the multiplier on the shared LevelManager.
 * Start finds LevelManager and Bonuses on the object named _OVERLORD and a SoundPlayer by name, so
 * those objects must exist in the scene. In the scene named HELL, every block starts at 666 points
 * and the damage multiplier becomes 66.
 */
using System.Timers;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ObstacleScript : MonoBehaviour
{
    private TextMesh txt;
    private LevelManager lm;
    private Bonuses bns;
    private SoundPlayer sp;
    public GameObject effect;
    private int half;
    private SpriteRenderer sr;

    public Sprite breaking;

    [HideInInspector]
    public int hitPoints = 4;
    private int initHit;
    private string sc;


    // Use this for initialization
    void Start()
    {
        lm = GameObject.Find("_OVERLORD").GetComponent<LevelManager>();
        bns = GameObject.Find("_OVERLORD").GetComponent<Bonuses>();
        txt = gameObject.GetComponentInChildren<TextMesh>();
        sp = GameObject.Find("ObstDeathSoundHandler").GetComponent<SoundPlayer>();
        sr = gameObject.GetComponent<SpriteRenderer>();
        sc = SceneManager.GetActiveScene().name;
      
        if (sc == "HELL")
        {
            hitPoints = 666;
            bns.damageMultiplier = 66;
           
        } 

        ZeroCheck();
        txt.text = hitPoints.ToString();
        AdjustText();
     
        initHit = hitPoints;
        // initHit / 2 is already integer division, so half rounds down: 5 hit points give a half
        // of 2, and the breaking sprite appears at 2 or below.
        half = Mathf.FloorToInt(initHit / 2);
    }
    void ZeroCheck()
    {
        for (int i = 0; i < 30; i++, i++)
        {
            if (hitPoints == 0)
            {
                // A block left at 0 gets points from the ball count and the damage multiplier: 3
                // balls and a multiplier of 1 give 7.
                hitPoints = 2 * lm.ballNr + bns.damageMultiplier;
                i = 30;
            }
        }
    }

    void OnCollisionEnter2D()
    {
            // A block already destroyed in this step takes no more hits: Destroy waits for the
            // end of the frame.
            if (hitPoints <= 0)
            {
                return;
            }
            hitPoints -= bns.damageMultiplier;
            lm.score += bns.damageMultiplier * lm.scoreMultiplier;
            sp.PlayBallHit();

            if (hitPoints <= half)
            {
            sr.sprite = breaking;
            }
            if (hitPoints < 0)
            {
                // Overkill comes back off the score. Example: with 2 points left and a damage of
                // 5, the hit first adds 5 times the score multiplier, then subtracts 3.
                lm.score += hitPoints;
            }
            lm.scoreT.text = lm.score.ToString() + "   x" + lm.scoreMultiplier.ToString();

            if (hitPoints <= 0)
            {
                Die();
            }

            AdjustText();
            txt.text = hitPoints.ToString();
        
    }
    void AdjustText()
    {
        if (hitPoints > 999)
        {
            txt.fontSize = 43;
        }

        if (hitPoints >= 100 && hitPoints <= 999)
        {
            txt.fontSize = 55;
        }

        if (hitPoints <= 99)
        {
            txt.fontSize = 65;
        }
    }

    void Die()
    {
        sp.PlayObstDeath();
        lm.score += initHit * Mathf.CeilToInt(lm.scoreMultiplier / 3);
        lm.scoreMultiplier++;
        lm.hasCollided = true;


        // The tag is dropped before CheckForObstacles runs, because Destroy only removes the
        // object at the end of the frame.
        gameObject.tag = "Untagged";

        lm.CheckForObstacles();

        lm.scoreT.text = lm.score.ToString() + "   x" + lm.scoreMultiplier.ToString();
        lm.PlayScoreTAnim();

        lm.DieEffect(gameObject.transform.position);

        Destroy(gameObject);
    }
}
