/*
 * Gives all four cubes in _Cubes the same material, picked at random when the object starts.
 */
using UnityEngine;

public class ColorHandler : MonoBehaviour
{
    [Header("Color Cube")]
    public GameObject[] _Cubes = new GameObject[4];
    public Material[] _CubeMaterialColor = new Material[5];

    // Start is called before the first frame update
    void Start()
    {
        // With an int upper bound, Random.Range never returns that bound, so any result is a valid
        // index into _CubeMaterialColor.
        int _RandomColor = Random.Range(0, _CubeMaterialColor.Length);
        _Cubes[0].GetComponent<Renderer>().material = _CubeMaterialColor[_RandomColor];
        _Cubes[1].GetComponent<Renderer>().material = _CubeMaterialColor[_RandomColor];
        _Cubes[2].GetComponent<Renderer>().material = _CubeMaterialColor[_RandomColor];
        _Cubes[3].GetComponent<Renderer>().material = _CubeMaterialColor[_RandomColor];
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
