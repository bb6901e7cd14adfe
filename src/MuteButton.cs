using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Collections.Generic;

/// <summary>
/// Keeps a mute flag of 0 or 1 in PlayerPrefs. Start loads the flag and the button sprites and
/// applies the flag to the AudioSource on each listed object. ToggleMuteStatus flips the flag,
/// saves it and applies it again, and Update keeps the button image in step.
/// </summary>
public class MuteButton : MonoBehaviour
{
    private const string MuteStatusPrefKey = "SkibbittMuteStatus";

    // 0 = unmuted
    // 1 = muted
    private int MuteStatus = 0;
    private Sprite[] MuteButtonSprites;
    public List<GameObject> SoundPlayers;

    // This gets called before the game starts
    public void Start()
    {
        MuteStatus = PlayerPrefs.GetInt(MuteStatusPrefKey, 0);
        MuteButtonSprites = Resources.LoadAll<Sprite>("Images/Buttons/MuteButtons");
        MuteSoundPlayers(MuteStatus > 0);
    }

    // Update is called once per frame
    public void Update()
    {
        Image displayedImage = GetComponent<Image>();
        if (displayedImage != null)
        {
            // Picks the sprite opposite to the state: unmuted (0) shows index 1 and muted (1)
            // shows index 0 of the loaded set.
            displayedImage.sprite = MuteButtonSprites[(MuteStatus + 1) % 2];
        }
    }

    public void ToggleMuteStatus()
    {
        MuteStatus = (MuteStatus + 1) % 2;
        PlayerPrefs.SetInt(MuteStatusPrefKey, MuteStatus);
        // Saved at once so the setting survives even if the app closes without a normal shutdown.
        PlayerPrefs.Save();
        MuteSoundPlayers(MuteStatus > 0);
    }

    private void MuteSoundPlayers(bool IsMuted)
    {
       foreach (var o in SoundPlayers)
        {
            AudioSource audio = o.GetComponent<AudioSource>();
            // Listed objects that have no AudioSource are skipped.
            if (audio != null)
            {
                audio.mute = IsMuted;
            }
        }
    }
}
