/*
 * Moves this object around a looping list of Inspector-assigned waypoints at a fixed speed. It
 * advances to the next waypoint once within 0.1 units of the current one and wraps to the first
 * after the last. The sprite is unflipped only while heading to the first waypoint.
 */
using UnityEngine;

public class WaypointFollower : MonoBehaviour
{
    [SerializeField] private GameObject[] waypoints;
    private int currentWaypoint = 0;
    [SerializeField] private float speed = 2f;
    SpriteRenderer sprite;

    private void Start()
    {
        sprite = GetComponent<SpriteRenderer>();
    }
    // Update is called once per frame
    void Update()
    {
        if (Vector2.Distance(waypoints[currentWaypoint].transform.position, transform.position) < .1f)
        {
            currentWaypoint++;

            if (currentWaypoint >= waypoints.Length)
            {
                currentWaypoint = 0;
            }
        }

        // MoveTowards caps each step at speed times frame time and never overshoots; at speed 2
        // and 60 fps that is about 0.033 units per frame.
        transform.position = Vector2.MoveTowards(transform.position, waypoints[currentWaypoint].transform.position, Time.deltaTime * speed);
        // With two waypoints, the sprite faces one way going out and the other coming back.
        if (currentWaypoint == 0)
        {
            sprite.flipX = false;
        } else
        {
            sprite.flipX = true;
        }

    }


}
