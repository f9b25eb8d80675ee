/*
 * Drives a ten-slot character picker whose scrollbar value (0 to 1) maps to slots spaced 0.1
 * apart. Start places the scrollbar at the saved selection. Each frame, Update refreshes unlock
 * animations, snaps toward the nearest slot when no finger is down, then lets a joystick slider
 * scroll it. The snapped slot sets the name label and, if that character is unlocked, is saved as
 * the selection, while the thumbnails are rescaled to match. The unlock methods spend saved
 * collectibles and set the same PlayerPrefs flags that Update and SnapElements read.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class CharacterSelScroll : MonoBehaviour
{
    public Scrollbar scrollbar;
    public Slider joystick;
    public TMP_Text charNameText;
    public Animator[] animators;
    public GameObject[] thumbnail;
    // The last snapped character, kept while a finger drags so its thumbnail stays the grown one.
    int selectedCharacter;

    void Start()
    {
        // Character 0 is marked unlocked on every start, so the first slot can be saved as the
        // selection without being bought.
        PlayerPrefs.SetInt("CharacterUnlocked0", 1);

        // Sets the scrollbar to the saved index divided by ten (default 0); a saved 3 gives 0.3,
        // the centre of slot 3's snap band. A saved value outside 0 to 9 matches no iteration and
        // leaves the scrollbar unchanged.
        for (int i = 0; i < 10; i++)
        {
            if (PlayerPrefs.GetInt("CharacterSelected", 0) == i)
            {
                // Dividing by the float 10f avoids integer division; i / 10 would give 0 for every
                // slot.
                scrollbar.value = i / 10f;
            }
        }
    }

    void Update()
    {
        // The unlock key is built from the array index, so animators must be ordered by character
        // index; the AlreadyUnlocked trigger is set again every frame for each enabled, unlocked
        // one.
        for (int i = 0; i < animators.Length; i++)
        {
            if(animators[i].isActiveAndEnabled)
            {
                if(PlayerPrefs.GetInt("CharacterUnlocked" + i) == 1)
                {
                    animators[i].SetTrigger("AlreadyUnlocked");
                }
            }
        }

        SnapElements();

        // Zeroing the slider when nothing touches the screen stops the joystick from moving the
        // scrollbar, so only the snap moves it then.
        if (Input.touchCount == 0)
        {
            joystick.value = 0;
        }

        // Full deflection scrolls half the range per second; a value of 1 at 60 fps adds about
        // 0.0083 per frame.
        if (joystick.value != 0)
        {
            scrollbar.value += joystick.value * Time.deltaTime * 0.5f;
        }
    }

    /// <summary>
    /// While a finger is down the band choice is skipped and selectedCharacter keeps its last
    /// value, but the thumbnail scaling at the end still runs every frame.
    /// </summary>
    void SnapElements()
    {
        if (Input.touchCount == 0)
        {
            // Slot 0 covers 0 to 0.05, slot 9 covers 0.85 to 1, and each slot between covers a
            // 0.1-wide band centred on its multiple of 0.1. Each branch moves the value 10% of the
            // remaining gap toward its centre per frame, so 0.27 (band 0.25 to 0.35) becomes 0.273
            // on its way to 0.3.
            if (scrollbar.value >= 0.0f && scrollbar.value < 0.05)
            {
                scrollbar.value = Mathf.Lerp(scrollbar.value, 0.0f, 0.1f);
                selectedCharacter = 0;
                charNameText.text = "Tile";
                // The name updates for any slot, but the selection is saved only for unlocked
                // characters, so stopping on a locked one keeps the previous saved choice.
                if (PlayerPrefs.GetInt("CharacterUnlocked" + selectedCharacter) == 1)
                {
                    PlayerPrefs.SetInt("CharacterSelected", selectedCharacter);
                }
            }
            else if (scrollbar.value >= 0.05 && scrollbar.value < 0.15)
            {
                scrollbar.value = Mathf.Lerp(scrollbar.value, 0.1f, 0.1f);
                selectedCharacter = 1;
                charNameText.text = "Hexa";
                if (PlayerPrefs.GetInt("CharacterUnlocked" + selectedCharacter) == 1)
                {
                    PlayerPrefs.SetInt("CharacterSelected", selectedCharacter);
                }
            }
            else if (scrollbar.value >= 0.15 && scrollbar.value < 0.25)
            {
                scrollbar.value = Mathf.Lerp(scrollbar.value, 0.2f, 0.1f);
                selectedCharacter = 2;
                charNameText.text = "Traveller";
                if (PlayerPrefs.GetInt("CharacterUnlocked" + selectedCharacter) == 1)
                {
                    PlayerPrefs.SetInt("CharacterSelected", selectedCharacter);
                }
            }
            else if (scrollbar.value >= 0.25 && scrollbar.value < 0.35)
            {
                scrollbar.value = Mathf.Lerp(scrollbar.value, 0.3f, 0.1f);
                selectedCharacter = 3;
                charNameText.text = "Spaceship";
                if (PlayerPrefs.GetInt("CharacterUnlocked" + selectedCharacter) == 1)
                {
                    PlayerPrefs.SetInt("CharacterSelected", selectedCharacter);
                }
            }
            else if (scrollbar.value >= 0.35 && scrollbar.value < 0.45)
            {
                scrollbar.value = Mathf.Lerp(scrollbar.value, 0.4f, 0.1f);
                selectedCharacter = 4;
                charNameText.text = "Owl";
                if (PlayerPrefs.GetInt("CharacterUnlocked" + selectedCharacter) == 1)
                {
                    PlayerPrefs.SetInt("CharacterSelected", selectedCharacter);
                }
            }
            else if (scrollbar.value >= 0.45 && scrollbar.value < 0.55)
            {
                scrollbar.value = Mathf.Lerp(scrollbar.value, 0.5f, 0.1f);
                selectedCharacter = 5;
                charNameText.text = "Panda";
                if (PlayerPrefs.GetInt("CharacterUnlocked" + selectedCharacter) == 1)
                {
                    PlayerPrefs.SetInt("CharacterSelected", selectedCharacter);
                }
            }
            else if (scrollbar.value >= 0.55 && scrollbar.value < 0.65)
            {
                scrollbar.value = Mathf.Lerp(scrollbar.value, 0.6f, 0.1f);
                selectedCharacter = 6;
                charNameText.text = "Disc";
                if (PlayerPrefs.GetInt("CharacterUnlocked" + selectedCharacter) == 1)
                {
                    PlayerPrefs.SetInt("CharacterSelected", selectedCharacter);
                }
            }
            else if (scrollbar.value >= 0.65 && scrollbar.value < 0.75)
            {
                scrollbar.value = Mathf.Lerp(scrollbar.value, 0.7f, 0.1f);
                selectedCharacter = 7;
                charNameText.text = "Leafy";
                if (PlayerPrefs.GetInt("CharacterUnlocked" + selectedCharacter) == 1)
                {
                    PlayerPrefs.SetInt("CharacterSelected", selectedCharacter);
                }
            }
            else if (scrollbar.value >= 0.75 && scrollbar.value < 0.85)
            {
                scrollbar.value = Mathf.Lerp(scrollbar.value, 0.8f, 0.1f);
                selectedCharacter = 8;
                charNameText.text = "Ninja";
                if (PlayerPrefs.GetInt("CharacterUnlocked" + selectedCharacter) == 1)
                {
                    PlayerPrefs.SetInt("CharacterSelected", selectedCharacter);
                }
            }
            else if (scrollbar.value >= 0.85 && scrollbar.value <= 1.0f)
            {
                scrollbar.value = Mathf.Lerp(scrollbar.value, 0.9f, 0.1f);
                selectedCharacter = 9;
                charNameText.text = "Glove";
                if (PlayerPrefs.GetInt("CharacterUnlocked" + selectedCharacter) == 1)
                {
                    PlayerPrefs.SetInt("CharacterSelected", selectedCharacter);
                }
            }
        }

        // Non-selected thumbnails ease toward scale 0.6 and the selected one toward 1.3, each 10%
        // of the way per frame. The second loop runs up to index 9, so the array needs ten
        // entries.
        for (int i = 0; i < selectedCharacter; i++)
        {
            thumbnail[i].transform.localScale = Vector3.Lerp(thumbnail[i].transform.localScale, new Vector3(0.6f, 0.6f, 0.6f), 0.1f);
        }
        thumbnail[selectedCharacter].transform.localScale = Vector3.Lerp(thumbnail[selectedCharacter].transform.localScale, new Vector3(1.3f, 1.3f, 1.3f), 0.1f);
        for (int i = selectedCharacter + 1; i < 10; i++)
        {
            thumbnail[i].transform.localScale = Vector3.Lerp(thumbnail[i].transform.localScale, new Vector3(0.6f, 0.6f, 0.6f), 0.1f);
        }
    }

    /// <summary>
    /// Nothing changes unless the saved balance covers the price. On success it deducts 100, plays
    /// the unlock animation, and sets the CharacterUnlocked flag for that index.
    /// </summary>
    public void Unlock100Char(int index)
    {
        if(PlayerPrefs.GetInt("Collectibles", 0) >= 100)
        {
            PlayerPrefs.SetInt("Collectibles", PlayerPrefs.GetInt("Collectibles", 0) - 100);
            animators[index].SetTrigger("UnlockChar");
            PlayerPrefs.SetInt("CharacterUnlocked" + index, 1);
        }
    }

    /// <summary>
    /// Same flow as Unlock100Char at a price of 200; index selects both the animator and the unlock
    /// key.
    /// </summary>
    public void Unlock200Char(int index)
    {
        if (PlayerPrefs.GetInt("Collectibles", 0) >= 200)
        {
            PlayerPrefs.SetInt("Collectibles", PlayerPrefs.GetInt("Collectibles", 0) - 200);
            animators[index].SetTrigger("UnlockChar");
            PlayerPrefs.SetInt("CharacterUnlocked" + index, 1);
        }
    }

    /// <summary>
    /// Same flow at a price of 500; a balance of 620 drops to 120 and the character is unlocked.
    /// </summary>
    public void Unlock500Char(int index)
    {
        if (PlayerPrefs.GetInt("Collectibles", 0) >= 500)
        {
            PlayerPrefs.SetInt("Collectibles", PlayerPrefs.GetInt("Collectibles", 0) - 500);
            animators[index].SetTrigger("UnlockChar");
            PlayerPrefs.SetInt("CharacterUnlocked" + index, 1);
        }
    }
}
