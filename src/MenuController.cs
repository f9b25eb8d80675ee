/*
 * Drives the main menu: it opens and closes the customization, about and settings panels, keeps
 * the sound and vibration buttons matched to their saved settings, and sells trails for diamonds.
 * Settings and unlocks live in PlayerPrefs. For "Sound" and "Vibration", 0 means on and 1 means
 * off. A "TrailNumber" key with the trail index appended, set to 1, marks that trail unlocked.
 * Purchases take from the saved "Collectibles" total, which Update shows every frame.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;
using UnityEngine.UI;
using EZCameraShake;

public class MenuController : MonoBehaviour
{
    public GameObject custPanel;
    public Animator[] animators;
    public GameObject aboutPanel, settingsPanel;

    public Image soundButtonSprite;
    public Sprite soundOnSprite, soundOffSprite;

    public Image vibrationButtonSprite;
    public Sprite vibrationOnSprite, vibrationOffSprite;

    public AudioSource soundFXSource;
    public AudioClip buttonSoundClip;

    public TMP_Text totalDiamondsText;
    public Animator totalDiamondsAnimator;
    // Start is called before the first frame update
    void Start()
    {
        // Starts with the diamond total animation in its hidden state.
        totalDiamondsAnimator.SetBool("Entry",false);

        settingsPanel.SetActive(false);
        custPanel.SetActive(false);
        // The first three trails are marked unlocked on every menu load, so they are always
        // available.
        PlayerPrefs.SetInt("TrailNumber0", 1);
        PlayerPrefs.SetInt("TrailNumber1", 1);
        PlayerPrefs.SetInt("TrailNumber2", 1);

        aboutPanel.SetActive(false);

        if(PlayerPrefs.GetInt("Sound",0) == 0)
        {
            soundButtonSprite.sprite = soundOnSprite;
        }
        else if(PlayerPrefs.GetInt("Sound",0) == 1)
        {
            soundButtonSprite.sprite = soundOffSprite;
        }

        if (PlayerPrefs.GetInt("Vibration", 0) == 0)
        {
            vibrationButtonSprite.sprite = vibrationOnSprite;
        }
        else if (PlayerPrefs.GetInt("Vibration", 0) == 1)
        {
            vibrationButtonSprite.sprite = vibrationOffSprite;
        }

        // Resets the counter PlayerController uses to space game-over ads, so the count starts
        // over whenever the menu loads.
        PlayerPrefs.SetInt("GameOverAds", 0);
    }

    // Update is called once per frame
    void Update()
    {
        // Escape, which Unity also reports for the Android back button, closes only the about
        // panel.
        if(Input.GetKeyDown(KeyCode.Escape) && aboutPanel.activeSelf)
        {
            aboutPanel.SetActive(false);
        }

        // Refreshed every frame so the shown total follows purchases made through the unlock
        // methods.
        totalDiamondsText.text = PlayerPrefs.GetInt("Collectibles", 0).ToString();
    }



    public void _PlayButton()
    {
        // Loads the scene at build index 1.
        SceneManager.LoadScene(1);
    }

    public void _CustomizationButton()
    {
        custPanel.SetActive(true);
    }

    public void _CloseCustomiztionPanel()
    {
        custPanel.SetActive(false);
    }

    public void _ShowTotalDiamondsText()
    {
        totalDiamondsAnimator.SetBool("Entry", true);
    }

    public void _CloseTotalDiamondsText()
    {
        totalDiamondsAnimator.SetBool("Entry", false);
    }
    public void _AboutButton()
    {
        aboutPanel.SetActive(true);
    }

    public void _CloseAboutbutton()
    {
        aboutPanel.SetActive(false);
    }

    public void _SettingsButton()
    {
        settingsPanel.SetActive(true);
    }

    public void _CloseSettingsPanelButton()
    {
        settingsPanel.SetActive(false);
    }

    /// <summary>
    /// Flips the saved value between 0 and 1 and swaps the icon to match; a stored value other than
    /// 0 or 1 is left unchanged.
    /// </summary>
    public void _SoundButton()
    {
        if(PlayerPrefs.GetInt("Sound",0) == 0)
        {
            soundButtonSprite.sprite = soundOffSprite;
            PlayerPrefs.SetInt("Sound", 1);
        }
        else if (PlayerPrefs.GetInt("Sound", 0) == 1)
        {
            soundButtonSprite.sprite = soundOnSprite;
            PlayerPrefs.SetInt("Sound", 0);
        }

       
    }

    public void _VibrationButton()
    {
        if (PlayerPrefs.GetInt("Vibration", 0) == 0)
        {
            vibrationButtonSprite.sprite = vibrationOffSprite;
            PlayerPrefs.SetInt("Vibration", 1);
        }
        else if (PlayerPrefs.GetInt("Vibration", 0) == 1)
        {
            vibrationButtonSprite.sprite = vibrationOnSprite;
            PlayerPrefs.SetInt("Vibration", 0);
        }
    }

    public void _InstagramButton()
    {
        Application.OpenURL("instagram://user?username=ellefen.norlevio");
    }

    /// <summary>
    /// Plays the click only while sound is on, stored as 0.
    /// </summary>
    public void PlayButtonSound()
    {
        if(PlayerPrefs.GetInt("Sound",0) == 0)
        {
            soundFXSource.PlayOneShot(buttonSoundClip);
        }
    }

    /// <summary>
    /// If the saved total covers the price, this deducts it, sets the trail's flag and fires that
    /// trail's animator, so animators must be ordered by trail index. With 250 diamonds, buying
    /// trail 5 leaves 150 and sets TrailNumber5. Below 100, nothing happens.
    /// </summary>
    public void Unlock100TrailPlayerPrefs(int playerPrefindex)
    {
        if (PlayerPrefs.GetInt("Collectibles", 0) >= 100)
        {
            PlayerPrefs.SetInt("Collectibles", PlayerPrefs.GetInt("Collectibles", 0)-100);
            PlayerPrefs.SetInt("TrailNumber" + playerPrefindex, 1);

            animators[playerPrefindex].SetTrigger("Unlock");
        }
    }
    /// <summary>
    /// This and the 300, 500, 1000 and 5000 versions repeat the same steps, each with its own
    /// price.
    /// </summary>
    public void Unlock200TrailPlayerPrefs(int playerPrefindex)
    {
        if (PlayerPrefs.GetInt("Collectibles", 0) >= 200)
        {
            PlayerPrefs.SetInt("Collectibles", PlayerPrefs.GetInt("Collectibles", 0) - 200);
            PlayerPrefs.SetInt("TrailNumber" + playerPrefindex, 1);

            animators[playerPrefindex].SetTrigger("Unlock");
        }
    }

    public void Unlock300TrailPlayerPrefs(int playerPrefindex)
    {
        if (PlayerPrefs.GetInt("Collectibles", 0) >= 300)
        {
            PlayerPrefs.SetInt("Collectibles", PlayerPrefs.GetInt("Collectibles", 0) - 300);
            PlayerPrefs.SetInt("TrailNumber" + playerPrefindex, 1);

            animators[playerPrefindex].SetTrigger("Unlock");
        }
    }

    public void Unlock500TrailPlayerPrefs(int playerPrefindex)
    {
        if (PlayerPrefs.GetInt("Collectibles", 0) >= 500)
        {
            PlayerPrefs.SetInt("Collectibles", PlayerPrefs.GetInt("Collectibles", 0) - 500);
            PlayerPrefs.SetInt("TrailNumber" + playerPrefindex, 1);

            animators[playerPrefindex].SetTrigger("Unlock");
        }
    }

    public void Unlock1000TrailPlayerPrefs(int playerPrefindex)
    {
        if (PlayerPrefs.GetInt("Collectibles", 0) >= 1000)
        {
            PlayerPrefs.SetInt("Collectibles", PlayerPrefs.GetInt("Collectibles", 0) - 1000);
            PlayerPrefs.SetInt("TrailNumber" + playerPrefindex, 1);

            animators[playerPrefindex].SetTrigger("Unlock");
        }

       
    }

    public void Unlock5000TrailPlayerPrefs(int playerPrefindex)
    {
        if (PlayerPrefs.GetInt("Collectibles", 0) >= 5000)
        {
            PlayerPrefs.SetInt("Collectibles", PlayerPrefs.GetInt("Collectibles", 0) - 5000);
            PlayerPrefs.SetInt("TrailNumber" + playerPrefindex, 1);

            animators[playerPrefindex].SetTrigger("Unlock");
        }
    }

    /// <summary>
    /// Marks the trail unlocked without charging diamonds, then opens a profile in the Instagram
    /// app.
    /// </summary>
    public void InstagramUnlockButton(int playerPrefIndex)
    {
        PlayerPrefs.SetInt("TrailNumber" + playerPrefIndex, 1);

        Application.OpenURL("instagram://user?username=ellefen.norlevio");
    }
}
