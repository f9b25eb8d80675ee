/*
 * Hides this collectible and adds one to the diamond count when the player touches it, and makes
 * it visible again when it touches something tagged CollectiblesCollider.
 */
using UnityEngine;

public class Collectibles : MonoBehaviour
{
    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            GetComponent<SpriteRenderer>().color = new Color32(255, 255, 255, 0);
            GameController.currentCollectedDiamonds++;
        }
        else if (collision.CompareTag("CollectiblesCollider"))
        {
            GetComponent<SpriteRenderer>().color = new Color32(255, 255, 255, 255);
        }
    }
}
