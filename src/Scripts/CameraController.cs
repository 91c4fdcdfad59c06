/*
 * Positions this camera each frame: it follows the player horizontally unless a barrier is within
 * half a view width, in which case it pins the view edge to that barrier. Vertically it sits 2.5
 * units above the player, or stops so its top edge meets barrierLeft's height. Holding the down
 * arrow for two seconds while grounded lowers the camera gradually until it is 1.75 units below
 * the player, and releasing the key restores it.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{
    [SerializeField]
    private Transform player;
    [SerializeField]
    private Transform barrierLeft;
    [SerializeField]
    private Transform barrierRight;

    public PlayerMovement playerMovement;

    private float cameraPos;

    Camera camera = new Camera();

    float cameraAdjust;
    bool canAdjust;
    string PlayerControl = "up";

    // Start is called before the first frame update
    void Start()
    {
        cameraPos = player.position.x;
        camera = GetComponent<Camera>();
        playerMovement = FindObjectOfType<PlayerMovement>();
    }

    // Update is called once per frame
    void Update()
    {
        // The view width is aspect × orthographicSize × 2. With aspect 16/9 and size 5, the width
        // is about 17.8, so a barrier 8 units away gives a ratio of 2.2. The camera x is then
        // fixed at barrier x + 8.9, which keeps the barrier on the left edge.
        if (((Camera.main.aspect * Camera.main.orthographicSize * 2) / (System.Math.Abs(barrierLeft.position.x - player.position.x))) >= 2) {
            // When barrierLeft's height is within orthographicSize + 2.5 of the player, the camera
            // centre drops so its top edge does not rise above that height.
            if (barrierLeft.position.y <= Camera.main.orthographicSize + player.position.y + 2.5f) {
                transform.position = new Vector3(barrierLeft.position.x + ((Camera.main.aspect * Camera.main.orthographicSize * 2) / 2f), barrierLeft.position.y - Camera.main.orthographicSize - cameraAdjust, transform.position.z);
            }
            else {
                transform.position = new Vector3(barrierLeft.position.x + ((Camera.main.aspect * Camera.main.orthographicSize * 2) / 2f), player.position.y + 2.5f - cameraAdjust, transform.position.z);
            }   
        }

        else if (((Camera.main.aspect * Camera.main.orthographicSize * 2) / (System.Math.Abs(barrierRight.position.x - player.position.x))) >= 2) {
            if (barrierLeft.position.y <= Camera.main.orthographicSize + player.position.y + 2.5f) {
                transform.position = new Vector3(barrierRight.position.x - ((Camera.main.aspect * Camera.main.orthographicSize * 2) / 2f), barrierLeft.position.y - Camera.main.orthographicSize - cameraAdjust, transform.position.z);
            }
            else {
                transform.position = new Vector3(barrierRight.position.x - ((Camera.main.aspect * Camera.main.orthographicSize * 2) / 2f), player.position.y + 2.5f - cameraAdjust, transform.position.z);
            }
        }
        else {
            if (barrierLeft.position.y <= Camera.main.orthographicSize + player.position.y + 2.5f) {
                transform.position = new Vector3(player.position.x, barrierLeft.position.y - Camera.main.orthographicSize - cameraAdjust, transform.position.z);
            }
            else {
                transform.position = new Vector3(player.position.x, player.position.y + 2.5f - cameraAdjust, transform.position.z);
            }
            // Updated only while the camera is following the player freely.
            cameraPos = player.position.x;
        }


        if (PlayerControl == "up" && Input.GetKey(KeyCode.DownArrow) && playerMovement.isGrounded) {
            // This is queued again on every frame the key is held while grounded.
            Invoke("toggleCanAdjust", 2f);
        }

        if (PlayerControl == "up" && Input.GetKey(KeyCode.DownArrow) && canAdjust) {
            // The step is per frame, so the drop speed depends on frame rate.
            cameraAdjust += 0.1f;
            if (transform.position.y < (player.position.y - 1.75f)) {
                // Switching to "down" stops further lowering but keeps the current offset until
                // the key is released.
                PlayerControl = "down";
            }

        }
        else if (Input.GetKeyUp(KeyCode.DownArrow)) {
            cameraAdjust = 0;
            PlayerControl = "up";
            canAdjust = false;
            // Cancelling pending calls stops a released hold from enabling adjustment later.
            CancelInvoke("toggleCanAdjust");
        }

    }

    void toggleCanAdjust() {
        // This checks that the key is still held when the delayed call fires.
        if (Input.GetKey(KeyCode.DownArrow)) {
            canAdjust = true;
        }
    }
}
