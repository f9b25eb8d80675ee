/*
 * Runs one round of the game: it resets shared static state, applies the saved player sprite, the
 * saved trail choices and a random theme, and then each frame turns the speed gauge into a score
 * multiplier with matching trail effects. PlayerController drives it by calling
 * ChangeObjectMovementSpeed and SetSpeed every frame the screen is held, and ResetSpeed every
 * frame it is not. scoreCounter, scoreMultiplier and isGameOver are static fields that
 * PlayerController reads and writes directly. Saved progress lives in PlayerPrefs: the diamond
 * total under "Collectibles", the high score, and trail unlock flags using the "TrailNumber" key
 * naming that MenuController also writes.
 */
using GameAnalyticsSDK;
using System.Dynamic;
using UnityEngine;
using EZCameraShake;
using TMPro;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;
using UnityEngine.UI;

public class GameController : MonoBehaviour
{
    [Header("Game Over elements")]
    public GameObject player;
    public GameObject gameOverPanel;
    public TMP_Text totalDiamondsText, currentCollectedDiamondsText, currentScoreText, highscoreText;
    /// <summary>
    /// Static fields keep their values across scene loads, so Awake and Start reset the ones a new
    /// round relies on.
    /// </summary>
    public static int currentCollectedDiamonds;
    public static int totalAfterAdditionDiamonds;
    public static int currentCollectedDiamondsLerpingInt;
    public static int previousDiamonds;
    public static int sum;
    private int test;

    /// <summary>
    /// While set, Update writes sum into the saved diamond total every frame; Awake clears it so a
    /// new round starts without doing so.
    /// </summary>
    public static bool startLerping;

    [Header("Particle Systems")]
    public ParticleSystem firstParticleSystem;
    public ParticleSystem secondParticleSystem, thirdParticleSystem, speedParticles;

    [Header("Game Speed Counter")]
    public float moveSpeedIncreasingFactor;
    public float spawnTimeIncreasingFactor;
    public TMP_Text gameSpeedText;
    public Image radialSpeedometer;
    public Slider slider;
    /// <summary>
    /// Speed gauge, from 0 up to about 100; SetSpeed raises it, ResetSpeed eases it back, and
    /// ChangeParticleSystems picks the multiplier band from it.
    /// </summary>
    float gameSpeedCounter;

    [Header("Score Elements")]
    public TMP_Text playingScoreText;
    public GameObject x2ScoreMultText, x3ScoreMultText;
    public SpriteRenderer scoreMultiplierIndicatorText;
    public Sprite plus1Sprite, plus2Sprite, plus3Sprite;
    /// <summary>
    /// Points added to scoreCounter per score area passed, set to 1, 2 or 3 by
    /// ChangeParticleSystems.
    /// </summary>
    public static int scoreMultiplier = 1;
    public static int scoreCounter;


    public static bool isGameOver;

    [Header("Cuztomizable Particle Systems")]
    public ParticleSystem[] custParticleSystems;
    public SpriteRenderer playerRenderer;
    public Sprite[] playerSprites;
    public Animator newItemUnlockedAnimator;

    [Header("BG Music")]
    public AudioSource bgMusicSource;
    public AudioClip bgMusicClip;

    [Header("Theme Elements")]
    public SpriteRenderer backgroundRenderer;
    public Sprite[] backgroundImages;
    public GameObject[] obstaclesToBePooled;
    public GameObject[] environmentParticleSystems;
    public ObjectPooler obstaclesPooler;
    public GameObject sunImage, moonImage;

    /// <summary>
    /// Index 0 to 4 picked in Awake; SetTheme uses it on each theme array, so every one of them
    /// needs at least five elements.
    /// </summary>
    int themeNumber;
    private void Awake()
    {
        // ObjectMover.moveSpeed and ObjectPooler.spawnRate are static and would otherwise carry
        // the previous round's sped-up values into this one.
        isGameOver = false;
        ObjectMover.moveSpeed = 4.0f;
        ObjectPooler.spawnRate = 2.0f;
        
        scoreMultiplier = 1;
        scoreMultiplierIndicatorText.sprite = plus1Sprite;
        currentCollectedDiamonds = 0;
        currentCollectedDiamondsText.text = currentCollectedDiamonds.ToString();

        totalDiamondsText.text = PlayerPrefs.GetInt("Collectibles", 0).ToString();
        previousDiamonds = PlayerPrefs.GetInt("Collectibles", 0);

        startLerping = false;
        // Customization creates the three trail systems that Update uses; Awake runs before any
        // Update, so they exist by the first frame.
        Customization();

        PlayerPrefs.SetInt("FirstPlay", 1);

        // Random.Range with int arguments excludes the upper bound, so this gives 0 to 4.
        themeNumber = UnityEngine.Random.Range(0, 5);
        // SetTheme sets the pooler's columnPrefab here in Awake, and ObjectPooler builds its pool
        // from columnPrefab in its Start, which runs after every Awake in the scene, so the pool
        // uses this theme's obstacle.
        SetTheme();

        GameAnalyticsSDK.GameAnalytics.Initialize();

    }
    void Start()
    {
        scoreCounter = 0;
        x2ScoreMultText.SetActive(false);
        x3ScoreMultText.SetActive(false);
        gameOverPanel.SetActive(false);
        speedParticles.Stop();
        highscoreText.text = PlayerPrefs.GetInt("Highscore", 0).ToString();

        // A stored 0 means sound is on; MenuController toggles the value between 0 and 1.
        if (PlayerPrefs.GetInt("Sound", 0) == 0)
        {
            bgMusicSource.Play();
        }

        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Start, "Game");
        
    }

    
    void Update()
    {
        // GameOver runs every frame once isGameOver is set. Its text updates repeat, but the high
        // score is saved only once, because later frames compare against the value just written.
        if (isGameOver == true)
        {
            GameOver();
            // Stores the current local time as the string form of DateTime.ToBinary, on every
            // game-over frame.
            PlayerPrefs.SetString("sysString", System.DateTime.Now.ToBinary().ToString());

            firstParticleSystem.gameObject.SetActive(false);
            secondParticleSystem.gameObject.SetActive(false);
            thirdParticleSystem.gameObject.SetActive(false);

        }

        if (startLerping == true)
        {
            // The int cast truncates, so the value drops by at least one per frame while above
            // zero: from 10 with deltaTime 0.016, Lerp gives 9.84 and the cast gives 9.
            currentCollectedDiamondsLerpingInt = (int)Mathf.Lerp(currentCollectedDiamondsLerpingInt, 0, Time.deltaTime / 1.0f);

            // The saved and shown total is set to sum every frame; nothing in this class assigns
            // sum.
            totalAfterAdditionDiamonds = sum;

            PlayerPrefs.SetInt("Collectibles", totalAfterAdditionDiamonds);
            totalDiamondsText.text = totalAfterAdditionDiamonds.ToString();
        }

        ChangeParticleSystems();
        SetScore();
        // Runs after the game-over block, so when health reaches zero the panel appears on the
        // next frame.
        CheckPlayerHealth();

        UnlockScoreTrails();
        
    }

    /// <summary>
    /// Bands of gameSpeedCounter: below 33 gives multiplier 1 and the first trail, 33 to below 66
    /// gives 2 and the second, 66 to below 99 gives 3 and the third. At 99 or above the method only
    /// shakes the camera every frame while the game runs. The isStopped checks make each band's
    /// setup fire once, on the frame its trail starts.
    /// </summary>
    private void ChangeParticleSystems()
    {
        if (gameSpeedCounter < 33)
        {
            // This also fires when ResetSpeed brings the gauge back below 33, which restores
            // multiplier 1 and hides both multiplier labels.
            if (firstParticleSystem.isStopped == true)
            {
                
                firstParticleSystem.Play();
                scoreMultiplier = 1;
                scoreMultiplierIndicatorText.sprite = plus1Sprite;
                x2ScoreMultText.SetActive(false);
                x3ScoreMultText.SetActive(false);
            }

            // These compare references; Customization makes each trail its own instance, so the
            // other two trails are stopped every frame in this band.
            if (firstParticleSystem != secondParticleSystem)
            {
                secondParticleSystem.Stop();
            }

            if (secondParticleSystem != thirdParticleSystem)
            {
                thirdParticleSystem.Stop();
            }

            if (speedParticles.isEmitting == true)
            {
                speedParticles.Stop();
            }
        }

        else if (gameSpeedCounter >= 33 && gameSpeedCounter < 66)
        {
            if (firstParticleSystem.isPlaying == true)
            {
                firstParticleSystem.Stop();
            }

            if (secondParticleSystem.isStopped == true)
            {
                
                secondParticleSystem.Play();
                scoreMultiplier = 2;
                scoreMultiplierIndicatorText.sprite = plus2Sprite;
                x2ScoreMultText.SetActive(true);
                x3ScoreMultText.SetActive(false);
                // Speed particles start on entering band 2 and are stopped only in band 1, so they
                // keep running in band 3.
                speedParticles.Play();
                if (isGameOver == false)
                {
                    CameraShaker.Instance.ShakeOnce(4f, 4f, .1f, 1f);
                }
            }

            if (thirdParticleSystem.isPlaying == true)
            {
                thirdParticleSystem.Stop();
            }

        }
        else if (gameSpeedCounter >= 66 && gameSpeedCounter < 99)
        {
            if (firstParticleSystem.isPlaying == true)
            {
                firstParticleSystem.Stop();
            }

            if (secondParticleSystem.isPlaying == true)
            {
                secondParticleSystem.Stop();
            }

            if (thirdParticleSystem.isStopped == true)
            {
                
                thirdParticleSystem.Play();
                scoreMultiplier = 3;
                scoreMultiplierIndicatorText.sprite = plus3Sprite;
                if (isGameOver == false)
                {
                    CameraShaker.Instance.ShakeOnce(4f, 4f, .1f, 1f);
                }
                x2ScoreMultText.SetActive(false);
                x3ScoreMultText.SetActive(true);
                // These lifetime and speed values stay on the speed particles after leaving band
                // 3, since no other branch sets them.
                ParticleSystem.MainModule mainModule = speedParticles.main;
                mainModule.startLifetime = 1;
                mainModule.startSpeed = 18;
            }
        }
        else if (isGameOver == false)
        {
            CameraShaker.Instance.ShakeOnce(0.5f, 4f, .1f, 1f);
        }
    }

    /// <summary>
    /// Called every frame the screen is held. Below speed 10 each call shortens the spawn interval
    /// by spawnTimeIncreasingFactor; from 10 to below 12 it is left alone; from 12 to 14 it is
    /// fixed at 0.67. Speed rises by moveSpeedIncreasingFactor until it reaches 14, and the last
    /// step can pass 14: with factor 0.3, 13.9 becomes 14.2.
    /// </summary>
    public void ChangeObjectMovementSpeed()
    {
        if (ObjectMover.moveSpeed < 10.0f)
        {
            ObjectPooler.spawnRate -= spawnTimeIncreasingFactor;
        }
        else if (ObjectMover.moveSpeed >= 12.0f && ObjectMover.moveSpeed <= 14.0f)
        {
            ObjectPooler.spawnRate = 0.67f;
        }

        if (ObjectMover.moveSpeed < 14.0f)
        {
            ObjectMover.moveSpeed += moveSpeedIncreasingFactor;
        }
    }

    void SetScore()
    {
        playingScoreText.text = scoreCounter.ToString();
    }

    /// <summary>
    /// Adds ten times moveSpeedIncreasingFactor per call while speed is below 14, and shows the
    /// gauge and its fraction of 100. Starting from speed 4 with the gauge at 0, the climb to 14
    /// adds about 100, matching the division by 100. With factor 0.05, each held frame adds 0.5, so
    /// band 2 at 33 takes 66 frames.
    /// </summary>
    public void SetSpeed()
    {
        if (ObjectMover.moveSpeed < 14.0f)
        {
            gameSpeedCounter += moveSpeedIncreasingFactor*10;
            gameSpeedText.text = gameSpeedCounter.ToString("0");

            radialSpeedometer.fillAmount = gameSpeedCounter / 100;
            slider.value = gameSpeedCounter / 100;
        }
    }
    /// <summary>
    /// Called every frame the screen is not held. Each call moves the gauge, speedometer and slider
    /// 0.4·deltaTime of the way to zero, and the spawn interval the same fraction toward 1.9. At 60
    /// frames per second that is about 0.67% per frame.
    /// </summary>
    public void ResetSpeed()
    {
        gameSpeedCounter = Mathf.Lerp(gameSpeedCounter, 0, 0.4f * Time.deltaTime);
        gameSpeedText.text = gameSpeedCounter.ToString("0");
        radialSpeedometer.fillAmount = Mathf.Lerp(radialSpeedometer.fillAmount, 0, Time.deltaTime * 0.4f);
        slider.value = Mathf.Lerp(slider.value, 0, Time.deltaTime * 0.4f);

        ObjectPooler.spawnRate = Mathf.Lerp(ObjectPooler.spawnRate, 1.9f, 0.4f* Time.deltaTime);
    }
    /// <summary>
    /// PlayerController lowers the shared health by 30 per platform hit, so from 100 the fourth hit
    /// brings it to -20 and ends the round.
    /// </summary>
    public void CheckPlayerHealth()
    {
        if (PlayerController.playerHealth <= 0)
        {
            isGameOver = true;
        }
    }

    public void GameOver()
    {
        player.SetActive(false);
        gameOverPanel.SetActive(true);
        currentScoreText.text = scoreCounter.ToString();
        // Shows the count that Update lowers while startLerping is set.
        currentCollectedDiamondsText.text = currentCollectedDiamondsLerpingInt.ToString();

        if(scoreCounter > PlayerPrefs.GetInt("Highscore",0))
        {
            highscoreText.text = scoreCounter.ToString();
            PlayerPrefs.SetInt("Highscore", scoreCounter);
        }
    }

    /// <summary>
    /// Reads the saved trail indices, defaulting to 0, 1 and 2, and the character index, defaulting
    /// to 0. It then instantiates the chosen trail prefabs and points each one's FollowObject at
    /// the player. A saved index outside the arrays throws.
    /// </summary>
    void Customization()
    {
        firstParticleSystem = Instantiate(custParticleSystems[PlayerPrefs.GetInt("FirstTrailSelected", 0)]);
        firstParticleSystem.GetComponent<FollowObject>().objectToBeFollowed = player.transform;

        secondParticleSystem = Instantiate(custParticleSystems[PlayerPrefs.GetInt("SecondTrailSelected", 1)]);
        secondParticleSystem.GetComponent<FollowObject>().objectToBeFollowed = player.transform;

        thirdParticleSystem = Instantiate(custParticleSystems[PlayerPrefs.GetInt("ThirdTrailSelected", 2)]);
        thirdParticleSystem.GetComponent<FollowObject>().objectToBeFollowed = player.transform;

        playerRenderer.sprite = playerSprites[PlayerPrefs.GetInt("CharacterSelected", 0)];
    }

    /// <summary>
    /// Each flag is written the first time the score reaches 10, 20 or 50, so the unlock animation
    /// plays once per trail, even across rounds.
    /// </summary>
    void UnlockScoreTrails()
    {
        if (scoreCounter>=10 && PlayerPrefs.GetInt("TrailNumber3",0) == 0)
        {
            PlayerPrefs.SetInt("TrailNumber3", 1);
            newItemUnlockedAnimator.SetTrigger("itemUnlocked");
        }
        if (scoreCounter >= 20 && PlayerPrefs.GetInt("TrailNumber8", 0) == 0)
        {
            PlayerPrefs.SetInt("TrailNumber8", 1);
            newItemUnlockedAnimator.SetTrigger("itemUnlocked");
        }
        if (scoreCounter >= 50 && PlayerPrefs.GetInt("TrailNumber12", 0) == 0)
        {
            PlayerPrefs.SetInt("TrailNumber12", 1);
            newItemUnlockedAnimator.SetTrigger("itemUnlocked");
        }
    }

    /// <summary>
    /// Theme n gets the n-th background and obstacle prefab and activates only the n-th environment
    /// effect; themes 0 to 2 show the sun, and 3 and 4 show the moon.
    /// </summary>
    void SetTheme()
    {
        if(themeNumber == 0)
        {
            backgroundRenderer.sprite = backgroundImages[0];
            obstaclesPooler.columnPrefab = obstaclesToBePooled[0];

            environmentParticleSystems[0].SetActive(true);
            environmentParticleSystems[1].SetActive(false);
            environmentParticleSystems[2].SetActive(false);
            environmentParticleSystems[3].SetActive(false);
            environmentParticleSystems[4].SetActive(false);

            sunImage.SetActive(true);
            moonImage.SetActive(false);
        }

        else if (themeNumber == 1)
        {
            backgroundRenderer.sprite = backgroundImages[1];
            obstaclesPooler.columnPrefab = obstaclesToBePooled[1];

            environmentParticleSystems[0].SetActive(false);
            environmentParticleSystems[1].SetActive(true);
            environmentParticleSystems[2].SetActive(false);
            environmentParticleSystems[3].SetActive(false);
            environmentParticleSystems[4].SetActive(false);

            sunImage.SetActive(true);
            moonImage.SetActive(false);
        }

        else if (themeNumber == 2)
        {
            backgroundRenderer.sprite = backgroundImages[2];
            obstaclesPooler.columnPrefab = obstaclesToBePooled[2];

            environmentParticleSystems[0].SetActive(false);
            environmentParticleSystems[1].SetActive(false);
            environmentParticleSystems[2].SetActive(true);
            environmentParticleSystems[3].SetActive(false);
            environmentParticleSystems[4].SetActive(false);

            sunImage.SetActive(true);
            moonImage.SetActive(false);
        }

        else if (themeNumber == 3)
        {
            backgroundRenderer.sprite = backgroundImages[3];
            obstaclesPooler.columnPrefab = obstaclesToBePooled[3];

            environmentParticleSystems[0].SetActive(false);
            environmentParticleSystems[1].SetActive(false);
            environmentParticleSystems[2].SetActive(false);
            environmentParticleSystems[3].SetActive(true);
            environmentParticleSystems[4].SetActive(false);

            sunImage.SetActive(false);
            moonImage.SetActive(true);
        }

        else if (themeNumber == 4)
        {
            backgroundRenderer.sprite = backgroundImages[4];
            obstaclesPooler.columnPrefab = obstaclesToBePooled[4];

            environmentParticleSystems[0].SetActive(false);
            environmentParticleSystems[1].SetActive(false);
            environmentParticleSystems[2].SetActive(false);
            environmentParticleSystems[3].SetActive(false);
            environmentParticleSystems[4].SetActive(true);

            sunImage.SetActive(false);
            moonImage.SetActive(true);
        }


    }

    /// <summary>
    /// index is a scene build index.
    /// </summary>
    public void LoadLevel(int index)
    {
        SceneManager.LoadScene(index);
    }
}
