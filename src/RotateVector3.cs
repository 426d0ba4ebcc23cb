using UnityEngine;

public class RotateVector3 : MonoBehaviour
{
    public Vector3 _Vector3;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // _Vector3 is degrees per second on each axis. For example, (0,90,0) turns a quarter turn
        // each second.
        transform.Rotate(_Vector3*Time.deltaTime);
    }
}
