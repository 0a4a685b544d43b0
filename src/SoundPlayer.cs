/*
 * Plays game sound effects through one AudioSource, gated by a saved Sound setting that defaults
 * to on.
 */
using UnityEngine;
public class SoundPlayer : MonoBehaviour
{
    AudioSource source;
    public AudioClip obstDeath, bonusGained, ballHit;

    int sd;

    private void Awake()
    {
        source = gameObject.GetComponent<AudioSource>();
        // The setting is read once here, so later changes to the Sound key do not affect this
        // instance; any value other than 1 mutes it.
        sd = PlayerPrefs.GetInt("Sound", 1);
        if (sd == 1)
        {
            source.playOnAwake = true;
            source.Play();
        }
    }

    public void PlayObstDeath()
    {
        if (sd == 1)
        {
            source.PlayOneShot(obstDeath);
        }
    }

    public void PlayBonusGained()
    {
        if (sd == 1)
        {
            source.PlayOneShot(bonusGained, 0.3f);
        }
    }

    public void PlayBallHit()
    {
        if (sd == 1)
        {
            source.PlayOneShot(ballHit);
        }
    }


}
