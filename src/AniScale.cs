/*
 * Makes this mesh's material alpha pulse between 0 and 1 by taking the absolute sine of a growing
 * timer, while keeping its RGB.
 */
using UnityEngine;

public class AniScale : MonoBehaviour
{
    private float _fillount;
    private Material _material;
    void Start()
    {
        _material=GetComponent<MeshRenderer>().material;
    }

    // Update is called once per frame
    void Update()
    {
        // At 5 radians per second, |sin| completes a full pulse about every 0.63 s.
        _fillount += Time.deltaTime* 5f;
        _material.color = new Color(_material.color.r, _material.color.g, _material.color.b, Mathf.Abs(Mathf.Sin(_fillount)));
    }
}
