/*
 * Mutes the AudioSource on this object from the global music or sound-effects setting, applying it
 * on enable and again whenever SettingsManager reports any setting change.
 */
using UnityEngine;

public class AudioSetter : MonoBehaviour {
    AudioSource myAudio;

    public AudioTypes audioType;
    public enum AudioTypes {
        Music,
        SFx
    }

    void Awake () {
        myAudio = GetComponent<AudioSource> ();
    }

    void OnEnable () {
        SetAudio ();
        SettingsManager.OnChangeSetting += SetAudio;
    }

    void OnDisable () {
        SettingsManager.OnChangeSetting -= SetAudio;
    }

    void SetAudio () {
        myAudio.mute = audioType == AudioTypes.Music ? !SettingsManager.music : !SettingsManager.soundFx;
    }
}
