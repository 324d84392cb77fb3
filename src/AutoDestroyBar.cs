/*
 * Removes a bar when it starts more than 3 units from the centre horizontally or falls too far
 * behind the snake, and logs only its first trigger contact.
 */
using UnityEngine;

public class AutoDestroyBar : MonoBehaviour 
{
    // Snake Movement
    [Header("Snake Movement")]
    SnakeMovement SM;
    /// <summary>
    /// Cleared on the first trigger contact, so later contacts print nothing.
    /// </summary>
    bool _IsTrigger = true;


    // Use this for initialization
    void Start () 
    {
        SM = GameObject.FindGameObjectWithTag("SnakeManager").GetComponent<SnakeMovement>();

        // Destroy fragment
        if(Mathf.Abs(transform.position.x) > 3f)
        {
            Destroy(this.gameObject);
        }
    }

    void Update()
    {
        if(SM.transform.childCount > 0) {
            // Example: a bar at y=5 with the first child at y=16 gives -11, which is below -10, so
            // the bar is destroyed.
            if(transform.position.y - SM.transform.GetChild(0).position.y < -10)
              {
                Destroy(this.gameObject);
              }
        }
          
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (_IsTrigger) {
            print("Trigger object Name : " + other);
            _IsTrigger = false;
        }
    }
}
