using UnityEngine;

/// <summary>
/// Rotates sprite. Mainly for the first phase.
/// </summary>
public class Rotate : MonoBehaviour
{
    [SerializeField] private float speed = 2;
    // Update is called once per frame
    void Update()
    {
        transform.Rotate(0, 0, speed * 360 * Time.deltaTime);
    }
}
