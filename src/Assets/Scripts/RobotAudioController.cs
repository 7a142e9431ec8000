/*
 * Plays the robot's spoken responses as one-shot clips on one AudioSource, with one method for
 * each situation. Only the acknowledgement clip plays quieter, at 0.7 volume, and PlayOneShot lets
 * clips overlap instead of cutting each other off.
 */
using System.Timers;
using Unity;
using UnityEngine;

public class RobotAudioController : MonoBehaviour
{
    public AudioSource robotAudio;
    public AudioClip onIt;
    public AudioClip substitutionExplanation;
    public AudioClip imDone;
    public AudioClip alreadyBusy;
    public AudioClip happyToHear;

    public void startAction()
    {
        robotAudio.PlayOneShot(onIt,0.7f);

    }

    public void explainSubstitution()
    {
        robotAudio.PlayOneShot(substitutionExplanation, 1f);
    }

    public void happy()
    {
        robotAudio.PlayOneShot(happyToHear,1f);
    }

    public void finishAction()
    {
        robotAudio.PlayOneShot(imDone,1f);
    }

    public void busy()
    {
        robotAudio.PlayOneShot(alreadyBusy,1f);
    }
}
