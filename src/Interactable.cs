/*
 * Responds to an interaction in one of two modes through the shared audio and effects singletons:
 * music mode plays a random voice clip and a music particle effect at the given position, while
 * switch mode toggles a target object's active state and plays the first clip.
 */
using UnityEngine;

public class Interactable : MonoBehaviour
{
    public AudioClip[] voices;
    public bool switchLight;
    public GameObject thingToSwitch;
    public bool Music = true;
    public void Interact(Vector3 position)
    {
        // Music is checked first, so with both flags set only this branch runs, and with neither
        // set nothing happens.
        if (Music)
        {
            // The integer Random.Range excludes its upper bound, so three clips give index 0, 1 or
            // 2; voices must not be empty here.
            AudioManager.Instance.PlayGlobalAudio(voices[Random.Range(0, voices.Length)]);
            FxManager.Instance.PlayGloabalPs(FxManager.Instance.musicPs, position);
        }
        else if (switchLight)
        {
            thingToSwitch.SetActive(!thingToSwitch.activeSelf);
            if (voices.Length > 0)
            {
                AudioManager.Instance.PlayGlobalAudio(voices[0]);
            }
        }

    }
    /// <summary>
    /// Same branching and effects as Interact.
    /// </summary>
    public void ts(Vector3 position)
    {
        if (Music)
        {
            AudioManager.Instance.PlayGlobalAudio(voices[Random.Range(0, voices.Length)]);
            FxManager.Instance.PlayGloabalPs(FxManager.Instance.musicPs, position);
        }
        else if (switchLight)
        {
            thingToSwitch.SetActive(!thingToSwitch.activeSelf);
            if (voices.Length > 0)
            {
                AudioManager.Instance.PlayGlobalAudio(voices[0]);
            }
        }

    }

}
