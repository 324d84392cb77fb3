/*
 * Moves this object onto the snake's first body part, hides snakeGo once the snake has no parts,
 * and turns entering or leaving a Box trigger into Punch and ReleasePunch calls.
 */
using UnityEngine;

public class CharMovement : MonoBehaviour {


    public SnakeMovement sm;

    public GameObject snakeGo;

    private void Update() {

        // Looks the SnakeMovement up when none was assigned.
        if (!sm) sm = FindObjectOfType<SnakeMovement>();

        if(sm.BodyParts.Count == 0) {
            snakeGo.SetActive(false);
            return;
        }

        transform.position = sm.BodyParts[0].position;
    }


    private void OnTriggerEnter2D(Collider2D collision) {
        if (collision.CompareTag("Box")) {
            sm.Punch();
        }
    }

    private void OnTriggerExit2D(Collider2D collision) {
        if (collision.CompareTag("Box")) {
            sm.ReleasePunch();
        }
    }
}
