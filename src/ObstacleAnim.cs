using UnityEngine;

public class ObstacleAnim : MonoBehaviour
{
    [SerializeField] private GameObject particleSystem;

    [Header("Snake Manager")]
    private SnakeMovement SM;

    // Start is called before the first frame update
    void Start()
    {
        // Spins forever, one full loop every 3 seconds.
        iTween.RotateTo(gameObject, iTween.Hash("x", -270f, "y", 270f, "time", 3f, "easetype", "linear", "looptype", iTween.LoopType.loop));
        SM = GameObject.FindGameObjectWithTag("SnakeManager").GetComponent<SnakeMovement>();
    }

    // Update is called once per frame
    void Update()
    {
        // GetChild(0) throws when the snake has no children, so check the count first.
        if (SM.transform.childCount > 0)
        {
            // Destroying the obstacle if it falls far below the snake
            if (transform.position.y - SM.transform.GetChild(0).position.y < -10)
            {
                Destroy(gameObject);
            }
        }
    }
    
    // Colliding with anything other than the snake will destroy this object
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (!collision.transform.CompareTag("SnakeAvatar") && !collision.transform.CompareTag("Snake"))
        {
            DestroyObject();
        }
    }      
    
    // This function deactivates the object with a nice particle system
    public void DeactivateFood()
    {
        // Turn the collider off first so nothing can hit it again during the 1-second delay.
        GetComponent<CircleCollider2D>().enabled = false;
        foreach (Transform child in transform)
         {
             child.gameObject.SetActive(false);
         }
        particleSystem.SetActive(true);
        // Invoke finds the method by its name string, so renaming DestroyObject breaks this call.
        Invoke("DestroyObject", 1f);
    }    
    
    void DestroyObject()
    {
        Destroy(gameObject);
    }
}
