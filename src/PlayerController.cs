/*
 * Moves the player and handles what it touches. While the pointer is held, the player eases toward
 * the pointer's x and up to y -2, and GameController's speed and gauge methods run each frame. On
 * release the player eases to y -3, moveSpeed decays toward 4, and ResetSpeed runs. Trigger and
 * collision callbacks add score, play pickup effects, take health and end the round through
 * GameController's static fields. A PlayerPrefs counter shows an ad on every fifth ending.
 */
using UnityEngine;
using EZCameraShake;
using UnityEngine.UI;
using TMPro;
using UnityEngine.Advertisements;

//All Movements, functions and changes occur onTouch i.e. when the player holds the screen
//convert the mouse position on the screen to the world space co-ordinates and Lerp to our final position and release the hold
public class PlayerController : MonoBehaviour
{
    public Slider healthSlider;
    public Animator heartBeatAnimator;
    /// <summary>
    /// Static so GameController.CheckPlayerHealth can read it; Start restores it to 100 each round.
    /// </summary>
    public static float playerHealth = 100f;
    public float moveSpeed;
    public GameObject tutHand;
    Transform playerTrans;
    public GameController gcScriptReference;
    Vector3 mousePos;
    bool isButtonPressed;
    bool isMovementButtonPressed;
    bool decreaseSizeOfPlayer;

    [Header("Particle System")]
    public ParticleSystem playerCollectedParticles;

    public GameObject scoreMultiplierIndicatorText;

    [Header("Audio Elements")]
    public AudioSource soundFXSource;
    public AudioClip scoreSoundClip;

    // Start is called before the first frame update
    void Start()
    {
        
        playerTrans = GetComponent<Transform>();
        playerHealth = 100.0f;
        heartBeatAnimator.SetInteger("Damage",0);
        tutHand.SetActive(true);
    }

    // Update is called once per frame
    void Update()
    {
        //To constantly get mouse position on screen: mousePosition, convert to worldspace co-ordinates
        if (Input.GetMouseButton(0))
        {
            // Updated only while held, so after release mousePos keeps the last touch and the
            // player keeps easing toward that x.
            mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            isButtonPressed = true;
        }

        if (Input.GetMouseButtonUp(0))
        {
            isButtonPressed = false;
        }

        if (!decreaseSizeOfPlayer)
        {
            // Eases back to the normal 0.35 scale, except while inside a score area, where the
            // trigger below has set it to 0.3.
            transform.localScale = Vector3.Lerp(transform.localScale, new Vector3(0.35f, 0.35f, 1.0f), 5.0f * Time.deltaTime);
        }

        // The bar eases toward health as a fraction: 70 health gives a target of 0.7.
        healthSlider.value = Mathf.Lerp(healthSlider.value, playerHealth / 100.0f, Time.deltaTime * 1.0f);

        PlayerBoostOnTouch();
    }

    void PlayerBoostOnTouch()
    {
        if (isButtonPressed)
        {
            // Frame-rate scaled easing: x moves moveSpeed·deltaTime of the way to the touch, then
            // y moves 5·deltaTime of the way to -2.
            playerTrans.position = Vector3.Lerp(playerTrans.position, new Vector3(mousePos.x, playerTrans.position.y, playerTrans.position.z), moveSpeed * Time.deltaTime);
            playerTrans.position = Vector3.Lerp(playerTrans.position, new Vector3(playerTrans.position.x, -2.0f, playerTrans.position.z), 5.0f * Time.deltaTime);
            gcScriptReference.ChangeObjectMovementSpeed();
            gcScriptReference.SetSpeed();
        }
        else
        {
            playerTrans.position = Vector3.Lerp(playerTrans.position, new Vector3(mousePos.x, playerTrans.position.y, playerTrans.position.z), moveSpeed * Time.deltaTime);
            playerTrans.position = Vector3.Lerp(playerTrans.position, new Vector3(playerTrans.position.x, -3.0f, playerTrans.position.z), 5.0f * Time.deltaTime);
            // Speed decays toward the base 4.0 at 0.4·deltaTime per frame, the same rate
            // ResetSpeed uses for the gauge.
            ObjectMover.moveSpeed = Mathf.Lerp(ObjectMover.moveSpeed, 4.0f, Time.deltaTime * 0.4f);
            gcScriptReference.ResetSpeed();
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Platform triggers do nothing here; platforms cost health through OnCollisionEnter2D
        // instead.
        if (collision.CompareTag("Platform"))
        {
        }

        else if (collision.CompareTag("ScoreArea"))
        {
            if (PlayerPrefs.GetInt("Sound",0) == 0)
            {
                soundFXSource.PlayOneShot(scoreSoundClip);
            }

            // One score area is worth 1, 2 or 3 points, depending on the speed band GameController
            // is in.
            GameController.scoreCounter += GameController.scoreMultiplier;
            transform.localScale = new Vector3(0.3f, 0.3f, 1.0f);
            decreaseSizeOfPlayer = true;

            scoreMultiplierIndicatorText.transform.position = new Vector3(collision.transform.position.x, -1.35f, 0);
            scoreMultiplierIndicatorText.GetComponent<Animator>().SetBool("startAnimating",true);
            // The tutorial hand shown in Start hides after the first scored area.
            tutHand.SetActive(false);
        }

        else if (collision.CompareTag("Collectibles"))
        {
            playerCollectedParticles.Play();
            playerCollectedParticles.transform.position = new Vector3(collision.transform.position.x,collision.transform.position.y,2.0f);
            collision.GetComponent<Animator>().SetTrigger("startAnimating");
        }

        else if (collision.CompareTag("Finish"))
        {
            GameController.isGameOver = true;
            GameAnalyticsSDK.GameAnalytics.NewProgressionEvent(GameAnalyticsSDK.GAProgressionStatus.Complete, "Game", GameController.scoreCounter);
            
            // "GameOverAds" counts endings from 0 to 4. The fifth ending shows an ad if one is
            // ready and resets the counter; MenuController also resets it on load.
            if(PlayerPrefs.GetInt("GameOverAds",0) == 4)
            {
                if (Advertisement.IsReady())
                {
                    Advertisement.Show();
                }

                PlayerPrefs.SetInt("GameOverAds", 0);
            }

            else
            {
                PlayerPrefs.SetInt("GameOverAds", PlayerPrefs.GetInt("GameOverAds", 0) + 1);
            }
        }

    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.CompareTag("Platform"))
        {
            // Health goes 100, 70, 40, 10. These values are exact in float, so the equality check
            // below matches on the third hit.
            playerHealth -= 30.0f;

            CameraShaker.Instance.ShakeOnce(4.0f, 4.0f, .1f, 1.0f);

            // Each hit raises the animator's Damage count by one; Start resets it to 0.
            heartBeatAnimator.SetInteger("Damage", heartBeatAnimator.GetInteger("Damage") + 1);

            if(playerHealth==10)
            {
                if (PlayerPrefs.GetInt("GameOverAds", 0) == 4)
                {
                    if (Advertisement.IsReady())
                    {
                        Advertisement.Show();
                    }

                    PlayerPrefs.SetInt("GameOverAds", 0);
                }

                else
                {
                    PlayerPrefs.SetInt("GameOverAds", PlayerPrefs.GetInt("GameOverAds", 0) + 1);
                }

                GameAnalyticsSDK.GameAnalytics.NewProgressionEvent(GameAnalyticsSDK.GAProgressionStatus.Complete, "Game", GameController.scoreCounter);

            }
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.CompareTag("ScoreArea"))
        {
            // Leaving the score area lets Update restore the scale and stops the indicator
            // animation. Vibrate is called with 30 only when the saved setting is 0.
            decreaseSizeOfPlayer = false;
            scoreMultiplierIndicatorText.GetComponent<Animator>().SetBool("startAnimating", false);
            if (PlayerPrefs.GetInt("Vibration",0) == 0)
            {
                VibrationController.Vibrate(30);
            }

        }

    }
}
