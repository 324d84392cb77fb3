using UnityEngine;

public class BarId : MonoBehaviour
{
    public static BarId Instance;

    public int _BarId;
    public int _BoxId;

    // Start is called before the first frame update
    void Start()
    {
        // Set in Start, so the last instance to start wins.
        Instance = this;
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
