/*
 * Makes an object blink when it first appears by switching its MeshRenderer off and on three times
 * in 0.05 s steps. It then enables the CircleCollider2D found on the object or one of its parents.
 */
using System.Collections;
using UnityEngine;

public class ObstacleFirstApear : MonoBehaviour
{
    private MeshRenderer _MeshRender;

    // Start is called before the first frame update
    void Start()
    {
        _MeshRender = gameObject.GetComponent<MeshRenderer>(); // REFERENCE
        StartCoroutine(blinkEffect());
    }

    IEnumerator blinkEffect()
    {
        _MeshRender.enabled = false;
        yield return new WaitForSeconds(0.05f);
        _MeshRender.enabled = true;
        yield return new WaitForSeconds(0.05f);
        _MeshRender.enabled = false;
        yield return new WaitForSeconds(0.05f);
        _MeshRender.enabled = true;
        yield return new WaitForSeconds(0.05f);
        _MeshRender.enabled = false;
        yield return new WaitForSeconds(0.05f);
        _MeshRender.enabled = true;
        // This line runs about 0.25 s after Start, after five waits. If the object is deactivated
        // before then, the coroutine stops and the collider is left unchanged.
        gameObject.GetComponentInParent<CircleCollider2D>().enabled = true;
    }
}
