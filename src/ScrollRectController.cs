/*
 * Lets the player pick one of 32 trails by dragging a joystick slider that moves a scrollbar. Once
 * no finger touches the screen, the scrollbar eases to the centre of the band it lies in. Start
 * restores the scrollbar from the saved index, and Update applies joystick movement and then calls
 * ScrollRectSnap each frame. The snap step sets the shown name, selectedTrail and, for an unlocked
 * trail, the saved index. selectedTrail also drives thumbnail scaling every frame, touching or
 * not. Unlock state comes from keys "TrailNumber" plus the index, where 1 means unlocked.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ScrollRectController : MonoBehaviour
{
    /// <summary>
    /// The scrollbar position encodes the trail: index k rests at k × 0.025, so Thunder Bolt (31)
    /// sits at 0.775 and the last stop, 0.8, shows Coming Soon.
    /// </summary>
    public Scrollbar rectScrollbar;
    /// <summary>
    /// Read only while a touch is down; its value times slideSpeed gives scrollbar units per
    /// second, and a negative value moves toward index 0.
    /// </summary>
    public Slider joystick;
    /// <summary>
    /// Shows the name of the band the scrollbar last snapped in; names containing \n break onto two
    /// lines.
    /// </summary>
    public TMP_Text trailNameText;
    /// <summary>
    /// Needs at least 32 entries, indexed by trail, because ScrollRectSnap scales thumbnail[0]
    /// through thumbnail[31] every frame.
    /// </summary>
    public GameObject[] thumbnail;
    /// <summary>
    /// PlayerPrefs key holding the saved trail index; Start reads it and ScrollRectSnap writes it.
    /// </summary>
    public string playerPrefName;
    /// <summary>
    /// Returned by Start's read when playerPrefName has no saved value.
    /// </summary>
    public int defaultValue;
    /// <summary>
    /// Entry i is paired with the key "TrailNumber" + i, so the order of this array must match the
    /// trail indices.
    /// </summary>
    public Animator[] animators;
    /// <summary>
    /// At a joystick value of 1 this moves the scrollbar 0.15 per second, which is six bands of
    /// 0.025.
    /// </summary>
    private float slideSpeed = 0.15f;
    private float index;
    /// <summary>
    /// Index of the band last snapped to. It starts at 0, and the Coming Soon band leaves it
    /// unchanged, so it stays within 0 to 31.
    /// </summary>
    private int selectedTrail;
    /// <summary>
    /// Restores the saved choice by placing the scrollbar at its band position; selectedTrail
    /// itself is set by the first snap that happens with no touch.
    /// </summary>
    private void Start()
    {
        // Only stored values from 0 to 31 match, so any other stored value leaves the scrollbar at
        // its initial value.
        for(int j = 0; j < 32; j++)
        {
            // The same key is read on each of the 32 passes, so at most one pass matches.
            if (PlayerPrefs.GetInt(playerPrefName, defaultValue) == j)
            {
                // Maps the index to its snap position. For example j = 3 gives 75 / 1000 = 0.075,
                // the centre of the "Inferno" band. Dividing by the float 1000f avoids integer
                // division, which would give 0 for every j below 40.
                rectScrollbar.value = j * 25 / 1000f;
            }
        }
    }
    /// <summary>
    /// Runs joystick input, then snapping, then unlock animation each frame. Snapping follows the
    /// joystick step, so a released finger is handled in the same frame.
    /// </summary>
    private void Update()
    {
        // With no finger down, the joystick is forced to 0, so the scrollbar moves only while
        // touching; otherwise ScrollRectSnap takes over.
        if (Input.touchCount == 0)
        {
            joystick.value = 0;
        }
        // Skipping a zero value leaves the scrollbar untouched, so snapping alone controls it
        // after release.
        if (joystick.value != 0)
        {
            // Time.deltaTime keeps the speed independent of frame rate. At 60 frames per second
            // and a joystick value of 0.5, each frame adds 0.5 × 0.0167 × 0.15 ≈ 0.00125.
            rectScrollbar.value += joystick.value * Time.deltaTime * slideSpeed;
        }
        // Called every frame; it snaps only without touches, but it rescales the thumbnails on
        // every call.
        ScrollRectSnap();

        // Any trail whose "TrailNumber" key is 1 gets the "AlreadyUnlocked" trigger on every frame
        // while its animator is active.
        for(int i = 0; i < animators.Length; i++)
        {
            // GetInt without a default returns 0 for a missing key, so a trail whose key was never
            // set gets no trigger.
            if(animators[i].isActiveAndEnabled && PlayerPrefs.GetInt("TrailNumber" + i) == 1)
            {
                animators[i].SetTrigger("AlreadyUnlocked");
            }
        }
    }
    /// <summary>
    /// Finds the band containing the scrollbar value and eases the value toward that band's centre.
    /// It then updates the name and selection and saves the index if the trail is unlocked. Finally
    /// it scales the thumbnails so that only the selected one grows to full size.
    /// </summary>
    void ScrollRectSnap()
    {
        // Snapping waits until no finger is down, so a drag with the joystick is never pulled back
        // mid-move.
        if (Input.touchCount == 0)
        {
            // Each band is centred on index * 0.025 and ends where the next band begins, so every
            // value, such as 0.0145, falls in one band.
            if (rectScrollbar.value >= 0 && rectScrollbar.value < 0.015f)
            {
                // Lerp with t = 0.1 covers a tenth of the remaining gap each frame, so the motion
                // slows near the centre and depends on frame rate; from 0.012 the next value is
                // 0.0108.
                rectScrollbar.value = Mathf.Lerp(rectScrollbar.value, 0, 0.1f);
                trailNameText.text = "Smoke";
                selectedTrail = 0;
                // Even the first trail is saved only if its TrailNumber0 key is 1; if the key is
                // missing, GetInt returns 0 and the saved index stays as it was.
                if(PlayerPrefs.GetInt("TrailNumber" + selectedTrail) == 1)
                {
                    // This runs on every untouched frame while the scrollbar rests here, rewriting
                    // the same key each time.
                    PlayerPrefs.SetInt(playerPrefName, selectedTrail);
                }
                
            }
            else if (rectScrollbar.value >= 0.015f && rectScrollbar.value < 0.04f)
            {
                // Band 1 spans 0.015 to 0.04, so its edges lie 0.01 below and 0.015 above 0.025;
                // from 0.035 the next value is 0.034.
                rectScrollbar.value = Mathf.Lerp(rectScrollbar.value, 0.025f, 0.1f);
                trailNameText.text = "Smog";
                selectedTrail = 1;
                // A locked trail still shows its name and an enlarged thumbnail, but the saved
                // index keeps the last unlocked trail the player stopped on.
                if (PlayerPrefs.GetInt("TrailNumber" + selectedTrail) == 1)
                {
                    PlayerPrefs.SetInt(playerPrefName, selectedTrail);
                }
            }
            else if (rectScrollbar.value >= 0.04f && rectScrollbar.value < 0.065f)
            {
                // From 0.06, inside the Fire band [0.04, 0.065), one frame gives 0.059. The target
                // lies inside the band, so easing never crosses into a neighbouring band.
                rectScrollbar.value = Mathf.Lerp(rectScrollbar.value, 0.05f, 0.1f);
                trailNameText.text = "Fire";
                selectedTrail = 2;
                if (PlayerPrefs.GetInt("TrailNumber" + selectedTrail) == 1)
                {
                    PlayerPrefs.SetInt(playerPrefName, selectedTrail);
                }
            }
            else if (rectScrollbar.value >= 0.065f && rectScrollbar.value < 0.09f)
            {
                rectScrollbar.value = Mathf.Lerp(rectScrollbar.value, 0.075f, 0.1f);
                trailNameText.text = "Inferno";
                selectedTrail = 3;
                if (PlayerPrefs.GetInt("TrailNumber" + selectedTrail) == 1)
                {
                    PlayerPrefs.SetInt(playerPrefName, selectedTrail);
                }
            }
            else if (rectScrollbar.value >= 0.09f && rectScrollbar.value < 0.115f)
            {
                // Every band after Smoke follows the same pattern for index k: lower edge 0.025k −
                // 0.01, upper edge 0.025k + 0.015, target 0.025k. Here k = 4 gives 0.09, 0.115 and
                // 0.1.
                rectScrollbar.value = Mathf.Lerp(rectScrollbar.value, 0.1f, 0.1f);
                trailNameText.text = "Orange";
                selectedTrail = 4;
                if (PlayerPrefs.GetInt("TrailNumber" + selectedTrail) == 1)
                {
                    PlayerPrefs.SetInt(playerPrefName, selectedTrail);
                }
            }
            else if (rectScrollbar.value >= 0.115f && rectScrollbar.value < 0.14f)
            {
                rectScrollbar.value = Mathf.Lerp(rectScrollbar.value, 0.125f, 0.1f);
                trailNameText.text = "Pink";
                selectedTrail = 5;
                if (PlayerPrefs.GetInt("TrailNumber" + selectedTrail) == 1)
                {
                    PlayerPrefs.SetInt(playerPrefName, selectedTrail);
                }
            }
            else if (rectScrollbar.value >= 0.14f && rectScrollbar.value < 0.165f)
            {
                rectScrollbar.value = Mathf.Lerp(rectScrollbar.value, 0.15f, 0.1f);
                trailNameText.text = "Brownie";
                selectedTrail = 6;
                if (PlayerPrefs.GetInt("TrailNumber" + selectedTrail) == 1)
                {
                    PlayerPrefs.SetInt(playerPrefName, selectedTrail);
                }
            }
            else if (rectScrollbar.value >= 0.165f && rectScrollbar.value < 0.19f)
            {
                rectScrollbar.value = Mathf.Lerp(rectScrollbar.value, 0.175f, 0.1f);
                trailNameText.text = "Red";
                selectedTrail = 7;
                if (PlayerPrefs.GetInt("TrailNumber" + selectedTrail) == 1)
                {
                    PlayerPrefs.SetInt(playerPrefName, selectedTrail);
                }
            }
            else if (rectScrollbar.value >= 0.19f && rectScrollbar.value < 0.215f)
            {
                rectScrollbar.value = Mathf.Lerp(rectScrollbar.value, 0.2f, 0.1f);
                trailNameText.text = "Sulphur";
                selectedTrail = 8;
                if (PlayerPrefs.GetInt("TrailNumber" + selectedTrail) == 1)
                {
                    PlayerPrefs.SetInt(playerPrefName, selectedTrail);
                }
            }
            else if (rectScrollbar.value >= 0.215f && rectScrollbar.value < 0.24f)
            {
                rectScrollbar.value = Mathf.Lerp(rectScrollbar.value, 0.225f, 0.1f);
                trailNameText.text = "Forrest";
                selectedTrail = 9;
                if (PlayerPrefs.GetInt("TrailNumber" + selectedTrail) == 1)
                {
                    PlayerPrefs.SetInt(playerPrefName, selectedTrail);
                }
            }
            else if (rectScrollbar.value >= 0.24f && rectScrollbar.value < 0.265f)
            {
                rectScrollbar.value = Mathf.Lerp(rectScrollbar.value, 0.25f, 0.1f);
                trailNameText.text = "Turquoise";
                selectedTrail = 10;
                if (PlayerPrefs.GetInt("TrailNumber" + selectedTrail) == 1)
                {
                    PlayerPrefs.SetInt(playerPrefName, selectedTrail);
                }
            }
            else if (rectScrollbar.value >= 0.265f && rectScrollbar.value < 0.29f)
            {
                rectScrollbar.value = Mathf.Lerp(rectScrollbar.value, 0.275f, 0.1f);
                trailNameText.text = "Lush";
                selectedTrail = 11;
                if (PlayerPrefs.GetInt("TrailNumber" + selectedTrail) == 1)
                {
                    PlayerPrefs.SetInt(playerPrefName, selectedTrail);
                }
            }
            else if (rectScrollbar.value >= 0.29f && rectScrollbar.value < 0.315f)
            {
                rectScrollbar.value = Mathf.Lerp(rectScrollbar.value, 0.3f, 0.1f);
                trailNameText.text = "Wiretap";
                selectedTrail = 12;
                if (PlayerPrefs.GetInt("TrailNumber" + selectedTrail) == 1)
                {
                    PlayerPrefs.SetInt(playerPrefName, selectedTrail);
                }
            }
            else if (rectScrollbar.value >= 0.315f && rectScrollbar.value < 0.34f)
            {
                rectScrollbar.value = Mathf.Lerp(rectScrollbar.value, 0.325f, 0.1f);
                trailNameText.text = "Multi";
                selectedTrail = 13;
                if (PlayerPrefs.GetInt("TrailNumber" + selectedTrail) == 1)
                {
                    PlayerPrefs.SetInt(playerPrefName, selectedTrail);
                }
            }
            else if (rectScrollbar.value >= 0.34f && rectScrollbar.value < 0.365f)
            {
                rectScrollbar.value = Mathf.Lerp(rectScrollbar.value, 0.35f, 0.1f);
                // The \n makes TextMeshPro break the name over two lines, and the spaces around it
                // are kept as trailing and leading spaces.
                trailNameText.text = "Digital \n Water";
                selectedTrail = 14;
                if (PlayerPrefs.GetInt("TrailNumber" + selectedTrail) == 1)
                {
                    PlayerPrefs.SetInt(playerPrefName, selectedTrail);
                }
            }
            else if (rectScrollbar.value >= 0.365f && rectScrollbar.value < 0.39f)
            {
                rectScrollbar.value = Mathf.Lerp(rectScrollbar.value, 0.375f, 0.1f);
                trailNameText.text = "Neon";
                selectedTrail = 15;
                if (PlayerPrefs.GetInt("TrailNumber" + selectedTrail) == 1)
                {
                    PlayerPrefs.SetInt(playerPrefName, selectedTrail);
                }
            }
            else if (rectScrollbar.value >= 0.39f && rectScrollbar.value < 0.415f)
            {
                // k = 16 gives the band 0.39 to 0.415 around 0.4; a value of 0.41 eases to 0.409
                // in one frame.
                rectScrollbar.value = Mathf.Lerp(rectScrollbar.value, 0.4f, 0.1f);
                trailNameText.text = "Rainbow";
                selectedTrail = 16;
                if (PlayerPrefs.GetInt("TrailNumber" + selectedTrail) == 1)
                {
                    PlayerPrefs.SetInt(playerPrefName, selectedTrail);
                }
            }
            else if (rectScrollbar.value >= 0.415f && rectScrollbar.value < 0.44f)
            {
                rectScrollbar.value = Mathf.Lerp(rectScrollbar.value, 0.425f, 0.1f);
                trailNameText.text = "Lava";
                selectedTrail = 17;
                if (PlayerPrefs.GetInt("TrailNumber" + selectedTrail) == 1)
                {
                    PlayerPrefs.SetInt(playerPrefName, selectedTrail);
                }
            }
            else if (rectScrollbar.value >= 0.44f && rectScrollbar.value < 0.465f)
            {
                rectScrollbar.value = Mathf.Lerp(rectScrollbar.value, 0.45f, 0.1f);
                trailNameText.text = "Orca";
                selectedTrail = 18;
                if (PlayerPrefs.GetInt("TrailNumber" + selectedTrail) == 1)
                {
                    PlayerPrefs.SetInt(playerPrefName, selectedTrail);
                }
            }
            else if (rectScrollbar.value >= 0.465f && rectScrollbar.value < 0.49f)
            {
                rectScrollbar.value = Mathf.Lerp(rectScrollbar.value, 0.475f, 0.1f);
                trailNameText.text = "Jungle";
                selectedTrail = 19;
                if (PlayerPrefs.GetInt("TrailNumber" + selectedTrail) == 1)
                {
                    PlayerPrefs.SetInt(playerPrefName, selectedTrail);
                }
            }
            else if (rectScrollbar.value >= 0.49f && rectScrollbar.value < 0.515f)
            {
                rectScrollbar.value = Mathf.Lerp(rectScrollbar.value, 0.5f, 0.1f);
                trailNameText.text = "Oxygen";
                selectedTrail = 20;
                if (PlayerPrefs.GetInt("TrailNumber" + selectedTrail) == 1)
                {
                    PlayerPrefs.SetInt(playerPrefName, selectedTrail);
                }
            }
            else if (rectScrollbar.value >= 0.515f && rectScrollbar.value < 0.54f)
            {
                rectScrollbar.value = Mathf.Lerp(rectScrollbar.value, 0.525f, 0.1f);
                trailNameText.text = "Sublime \n Vivid";
                selectedTrail = 21;
                if (PlayerPrefs.GetInt("TrailNumber" + selectedTrail) == 1)
                {
                    PlayerPrefs.SetInt(playerPrefName, selectedTrail);
                }
            }
            else if (rectScrollbar.value >= 0.54f && rectScrollbar.value < 0.565f)
            {
                rectScrollbar.value = Mathf.Lerp(rectScrollbar.value, 0.55f, 0.1f);
                trailNameText.text = "Glitch";
                selectedTrail = 22;
                if (PlayerPrefs.GetInt("TrailNumber" + selectedTrail) == 1)
                {
                    PlayerPrefs.SetInt(playerPrefName, selectedTrail);
                }
            }
            else if (rectScrollbar.value >= 0.565f && rectScrollbar.value < 0.59f)
            {
                rectScrollbar.value = Mathf.Lerp(rectScrollbar.value, 0.575f, 0.1f);
                trailNameText.text = "Heart";
                selectedTrail = 23;
                if (PlayerPrefs.GetInt("TrailNumber" + selectedTrail) == 1)
                {
                    PlayerPrefs.SetInt(playerPrefName, selectedTrail);
                }
            }
            else if (rectScrollbar.value >= 0.59f && rectScrollbar.value < 0.615f)
            {
                rectScrollbar.value = Mathf.Lerp(rectScrollbar.value, 0.6f, 0.1f);
                trailNameText.text = "Smileys";
                selectedTrail = 24;
                if (PlayerPrefs.GetInt("TrailNumber" + selectedTrail) == 1)
                {
                    PlayerPrefs.SetInt(playerPrefName, selectedTrail);
                }
            }
            else if (rectScrollbar.value >= 0.615f && rectScrollbar.value < 0.64f)
            {
                rectScrollbar.value = Mathf.Lerp(rectScrollbar.value, 0.625f, 0.1f);
                trailNameText.text = "Thumbs \n Up";
                selectedTrail = 25;
                if (PlayerPrefs.GetInt("TrailNumber" + selectedTrail) == 1)
                {
                    PlayerPrefs.SetInt(playerPrefName, selectedTrail);
                }
            }
            else if (rectScrollbar.value >= 0.64f && rectScrollbar.value < 0.665f)
            {
                rectScrollbar.value = Mathf.Lerp(rectScrollbar.value, 0.65f, 0.1f);
                trailNameText.text = "Stellar";
                selectedTrail = 26;
                if (PlayerPrefs.GetInt("TrailNumber" + selectedTrail) == 1)
                {
                    PlayerPrefs.SetInt(playerPrefName, selectedTrail);
                }
            }
            else if (rectScrollbar.value >= 0.665f && rectScrollbar.value < 0.69f)
            {
                rectScrollbar.value = Mathf.Lerp(rectScrollbar.value, 0.675f, 0.1f);
                // This name uses a space rather than \n, so it stays on one line unless the text
                // box wraps it.
                trailNameText.text = "Lady Bird";
                selectedTrail = 27;
                if (PlayerPrefs.GetInt("TrailNumber" + selectedTrail) == 1)
                {
                    PlayerPrefs.SetInt(playerPrefName, selectedTrail);
                }
            }
            else if (rectScrollbar.value >= 0.69f && rectScrollbar.value < 0.715f)
            {
                rectScrollbar.value = Mathf.Lerp(rectScrollbar.value, 0.7f, 0.1f);
                trailNameText.text = "Helix";
                selectedTrail = 28;
                if (PlayerPrefs.GetInt("TrailNumber" + selectedTrail) == 1)
                {
                    PlayerPrefs.SetInt(playerPrefName, selectedTrail);
                }
            }
            else if (rectScrollbar.value >= 0.715f && rectScrollbar.value < 0.74f)
            {
                rectScrollbar.value = Mathf.Lerp(rectScrollbar.value, 0.725f, 0.1f);
                trailNameText.text = "Hidden \n Leaf";
                selectedTrail = 29;
                if (PlayerPrefs.GetInt("TrailNumber" + selectedTrail) == 1)
                {
                    PlayerPrefs.SetInt(playerPrefName, selectedTrail);
                }
            }

            else if (rectScrollbar.value >= 0.74f && rectScrollbar.value < 0.765f)
            {
                rectScrollbar.value = Mathf.Lerp(rectScrollbar.value, 0.75f, 0.1f);
                trailNameText.text = "Confetti";
                selectedTrail = 30;
                if (PlayerPrefs.GetInt("TrailNumber" + selectedTrail) == 1)
                {
                    PlayerPrefs.SetInt(playerPrefName, selectedTrail);
                }
            }
            else if (rectScrollbar.value >= 0.765f && rectScrollbar.value < 0.79f)
            {
                // The last real trail, index 31, covers [0.765, 0.79); this is the highest index
                // that thumbnail must hold.
                rectScrollbar.value = Mathf.Lerp(rectScrollbar.value, 0.775f, 0.1f);
                trailNameText.text = "Thunder \n Bolt";
                selectedTrail = 31;
                if (PlayerPrefs.GetInt("TrailNumber" + selectedTrail) == 1)
                {
                    PlayerPrefs.SetInt(playerPrefName, selectedTrail);
                }
            }
            else if (rectScrollbar.value >= 0.79f)
            {
                rectScrollbar.value = Mathf.Lerp(rectScrollbar.value, 0.8f, 0.1f);
                trailNameText.text = "Coming \n Soon";
            }

        }
        // Shrinks every thumbnail before the selected one toward 0.8 by a tenth of the gap per
        // frame; from 1.0 the next scale is 0.98.
        for(int j = 0; j < selectedTrail ; j++)
        {
            thumbnail[j].transform.localScale = Vector3.Lerp(thumbnail[j].transform.localScale, new Vector3(0.8f, 0.8f, 0.8f), 0.1f);
        }
        // Grows the selected thumbnail toward full size: from 0.8 it reaches 0.82 after one frame
        // and about 0.93 after ten (0.8 + 0.2 × (1 − 0.9^10)). selectedTrail is at most 31, so
        // this index stays within the 32 entries.
        thumbnail[selectedTrail].transform.localScale = Vector3.Lerp(thumbnail[selectedTrail].transform.localScale, new Vector3(1, 1, 1), 0.1f);
        // Thumbnails after the selected one, up to index 31, also shrink toward 0.8, so together
        // the three steps cover all 32 entries.
        for (int j = selectedTrail + 1; j < 32; j++)
        {
            thumbnail[j].transform.localScale = Vector3.Lerp(thumbnail[j].transform.localScale, new Vector3(0.8f, 0.8f, 0.8f), 0.1f);
        }
    }
}
