/*
 * Keeps the camera on the snake's first body part every LateUpdate with a fixed offset and
 * rotation. Shake adds a random offset, and ShakeCor shrinks that offset back to zero over time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CameraMovement : MonoBehaviour {


    public SnakeMovement sm;

    Vector3 shakeOffset;
                  
    public Vector3 cameraOffset = new Vector3(0f, -8f, 3f);
    public Vector3 cameraEulerAngles = new Vector3(270, 0, 180);

    // Use this for initialization
    void Start () {
		
	}

    void OnEnable() {
        StopAllCoroutines();
    }
	
	// Update is called once per frame
	void LateUpdate () {
        
        // Skips the frame when there is no first body part or it has been destroyed, so the camera
        // stays where it was.
        if (sm.BodyParts.Count == 0 || !sm.BodyParts[0]) return;
        transform.position = sm.BodyParts[0].position + cameraOffset + shakeOffset;

        transform.localEulerAngles = cameraEulerAngles;
	}

    public void Shake() {
        shakeOffset = Vector3.zero;
        // Stops an earlier shake so two coroutines never write shakeOffset at once.
        StopAllCoroutines();
        StartCoroutine(ShakeCor());
    }

    IEnumerator ShakeCor() {
        var rnd = Random.Range(0.1f, 1f);
        shakeOffset = Random.onUnitSphere * rnd;
        // Each 0.02 s step keeps 80% of the offset, so a starting length of 1 drops below 0.02
        // after 18 steps.
        while (shakeOffset.magnitude > 0.02f) {
            yield return new WaitForSeconds(0.02f);
            shakeOffset = Vector3.Lerp(shakeOffset, Vector3.zero, 0.2f);
        }
        shakeOffset = Vector3.zero;
    }
}
