using UnityEngine;
using UnityEngine.UI;


/*
 Attached to players, this script checks 
 for collider2D events, adds one to the 
 overall coin count and updates the count on the screen.
*/


public class ItemCollector : MonoBehaviour
{
    [SerializeField] private Text coinsText;
    [SerializeField] private AudioSource collectionSoundEffect;

    private void Start()
    {
        coinsText.text = "Coins: " + gameData.coins.ToString();
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Coin"))
        {
            collectionSoundEffect.Play();
            gameData.coins++;
            Debug.Log("Coins: " + gameData.coins.ToString());
            coinsText.text = "Coins: " + gameData.coins.ToString();
            Destroy(collision.gameObject);
        }

    }

}
