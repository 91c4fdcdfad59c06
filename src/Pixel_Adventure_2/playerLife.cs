/*
 * Handles player death by playing a sound, freezing physics and firing the death animation, and
 * restarts the level by reloading the active scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class playerLife : MonoBehaviour
{
    private Animator anim;

    private Rigidbody2D rb;
    // Start is called before the first frame update
    void Start()
    {
        anim = GetComponent<Animator>();
        rb = GetComponent<Rigidbody2D>();
    }

    [SerializeField] private AudioSource deathSoundEffect;
    private void Die()
    {
        deathSoundEffect.Play();
        // A static body ignores forces, so the player stops moving while dying.
        rb.bodyType = RigidbodyType2D.Static;
        anim.SetTrigger("death");
    }

    private void RestartLevel()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

}
