using System.Collections.Generic;
using UnityEngine;

public class SnakeMovement : MonoBehaviour
{
    [Header("Snake Body")]
    public List<Transform> BodyParts = new List<Transform>();
    public GameObject BodyPrefab;
    public int initialAmount;
    public float distanceBetweenParts = 0.5f;

    [Header("Snake Speed")]
    public float speed = 3f;
    private bool _IsPunched;

    // Start is called before the first frame update
    void Start()
    {
        // The parts are children of this object, head first, so child 0 is BodyParts[0].
        for (int i = 0; i < initialAmount; i++)
        {
            Vector3 _Pos = transform.position + new Vector3(0f, -i * distanceBetweenParts, 0f);
            BodyParts.Add(Instantiate(BodyPrefab, _Pos, Quaternion.identity, transform).transform);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (GameController.gameState != GameController.GameState.GAME || _IsPunched || BodyParts.Count == 0)
        {
            return;
        }

        BodyParts[0].position += new Vector3(0f, speed * Time.deltaTime, 0f);

        // Each part keeps the gap behind the one ahead.
        for (int i = 1; i < BodyParts.Count; i++)
        {
            BodyParts[i].position = BodyParts[i - 1].position + new Vector3(0f, -distanceBetweenParts, 0f);
        }
    }

    public void Punch()
    {
        _IsPunched = true;
    }

    public void ReleasePunch()
    {
        _IsPunched = false;
    }
}
