using UnityEngine;

/// <summary>
/// Spawns rows of obstacles ahead of the snake, on a timer and more often while it is short.
/// </summary>
public class ObstacleManager : MonoBehaviour
{
    [Header("Snake Manager")]
    private SnakeMovement SM;

    [Header("Obstacle Variables")]
    public GameObject _ObstaclePrefab;
    public int _ObstacleAppearanceF;

    [Header("Obs Time to spawn Management")]
    public float ObstimeBetweenFoodSpawn; // the time between spawn
    private float ObsthisTime; // storing a time at the moment
    private float _ObsforceSpawnTime; // Spawning of obstacle what snake have small lenght

    // Start is called before the first frame update
    void Start()
    {
        SM = GameObject.FindGameObjectWithTag("SnakeManager").GetComponent<SnakeMovement>();
        SpawnObstacle();
    }

    // Update is called once per frame
    void Update()
    {
        if (GameController.gameState == GameController.GameState.GAME)
        {
            // Spawns one row every ObstimeBetweenFoodSpawn seconds of GAME state. Time outside
            // that state does not count.
            if (ObsthisTime < ObstimeBetweenFoodSpawn)
            {
                ObsthisTime += Time.deltaTime; // Incrementing
            }
            else
            {
                SpawnObstacle(); // calling the method
                ObsthisTime = 0f; // reseting the value variable
            }

            // To Spawn Obstacle in sperate time when the lenght is not above the initial amount
            if (_ObsforceSpawnTime > 2f && SM.BodyParts.Count <= SM.initialAmount)
            {
                SpawnObstacle();
                SpawnObstacle();
                _ObsforceSpawnTime = 0f;
            }
            _ObsforceSpawnTime += Time.deltaTime;
        }
    }

    public void SpawnObstacle()
    {
        // Half the visible width, e.g. size 5 on a 1080x1920 screen gives 5*1080/1920 = 2.8125.
        float _OrthoSize = Camera.main.orthographicSize * Screen.width / Screen.height; // getting the size from orthographic value of the main camera
        float _Unit = _OrthoSize / 5f; // Dividing into 5 parts 

        // Five columns at x = 2*i*unit. With unit 0.5625 they sit at -2.25, -1.125, 0, 1.125 and
        // 2.25.
        for (int i = -2; i < 3; i++)
        {
            float _Xpos = ((2 * i) * _Unit);
            float _Ypos = 0f;

            if (SM.transform.childCount > 0)
            {
                // The head's y is truncated, then 3 units + 7 are added, e.g. 12.7 becomes 12 +
                // 1.6875 + 7 = 20.6875. With no children the row sits at y = 0.
                _Ypos = (int)SM.transform.GetChild(0).position.y + (_Unit * 3f) + 7f; //Dont let this below 7f or above 10f next
            }

            // To mantain the Obstacles Separate   
            Vector3 _Pos = new Vector3(_Xpos, _Ypos, 0f);

            // Generic to appearance
            int _id;
            // Each column spawns with a 1 in (100 - F) chance, e.g. F = 90 gives 1 in 10. At 99
            // or more, every column spawns.
            if (_ObstacleAppearanceF < 99)
            {
                _id = Random.Range(0, 100 - _ObstacleAppearanceF);
            }
            else
            {
                _id = 1;
            }

            // Instatiate Obstacle Prefab
            if (_id == 1)
            {
                Instantiate(_ObstaclePrefab, _Pos, Quaternion.identity, transform);
            }
        }
    }
}
