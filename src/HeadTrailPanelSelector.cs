/*
 * Switches a customization screen between a head panel and a trail panel, toggling which middle
 * image and which pair of side buttons is visible. Start and HeadButton set the head view, and
 * TrailButton sets its mirror.
 */
using UnityEngine;

public class HeadTrailPanelSelector : MonoBehaviour
{
    public GameObject middleHeadImage;
    public GameObject middleTrailImage;

    public GameObject leftTrailButton;
    public GameObject rightTrailButton;

    public GameObject leftHeadButton;
    public GameObject rightHeadButton;

    public GameObject headSelPanel;
    public GameObject trailSelPanel;

    void Start()
    {
        middleHeadImage.SetActive(true);
        middleTrailImage.SetActive(false);

        leftHeadButton.SetActive(false);
        rightHeadButton.SetActive(false);

        leftTrailButton.SetActive(true);
        rightTrailButton.SetActive(true);

        headSelPanel.SetActive(true);
        trailSelPanel.SetActive(false);
    }

    /// <summary>
    /// Flips each of the eight objects to the opposite state from the head view: the head-side
    /// buttons are shown and the trail-side ones hidden.
    /// </summary>
    public void TrailButton()
    {
        middleHeadImage.SetActive(false);
        middleTrailImage.SetActive(true);

        leftHeadButton.SetActive(true);
        rightHeadButton.SetActive(true);

        leftTrailButton.SetActive(false);
        rightTrailButton.SetActive(false);

        headSelPanel.SetActive(false);
        trailSelPanel.SetActive(true);
    }

    /// <summary>
    /// Repeats Start's settings exactly, so returning from the trail view restores the initial
    /// layout.
    /// </summary>
    public void HeadButton()
    {
        middleHeadImage.SetActive(true);
        middleTrailImage.SetActive(false);

        leftHeadButton.SetActive(false);
        rightHeadButton.SetActive(false);

        leftTrailButton.SetActive(true);
        rightTrailButton.SetActive(true);

        headSelPanel.SetActive(true);
        trailSelPanel.SetActive(false);
    }
}
