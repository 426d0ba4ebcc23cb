/*
 * Spawns cube primitives around this object's position in the XZ plane. Pressing Y builds a ring
 * of cubes that face the centre and are parented to this object. CreateMosquitoCoil lays out a
 * widening spiral. angle and radius are shared fields, so each layout starts from what the last
 * one left.
 */
using UnityEngine;

public class CreateYuan : MonoBehaviour
{
    Vector3 centerPos;//圆的中心
    float angle=0;
    float radius= 24;
    void Start()
    {
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Y))
        {
            CreateCubeAngle30();
        }
    }

    public void CreateMosquitoCoil()
    {
        centerPos = transform.position;
        for (int i = 0; i < 120; i++)
        {
            // Degrees become radians with 3.14 as pi; at angle 90 the cube sits near (x, z +
            // radius).
            float a = centerPos.x + radius * Mathf.Cos(angle * 3.14f / 180);
            float b = centerPos.z + radius * Mathf.Sin(angle * 3.14f / 180);
            GameObject.CreatePrimitive(PrimitiveType.Cube).transform.position = new Vector3(a, centerPos.y, b);
            // 18 degrees and 0.2 units per cube: 120 cubes make 6 turns and grow the radius by 24,
            // e.g. from 24 to 48. These values are not reset between calls.
            angle += 18;
            radius = radius + 0.2f;
        }
    }
    public void CreateCubeAngle30()
    {
        centerPos = transform.position;
        angle = 0;
        // Steps of 3 degrees give 120 cubes; radius is not reset, so after a spiral the ring is
        // wider.
        while (angle < 360)
        {
            float a = centerPos.x + radius * Mathf.Cos(angle * 3.14f / 180);
            float b = centerPos.z + radius * Mathf.Sin(angle * 3.14f / 180);
            GameObject cube = GameObject.CreatePrimitive(PrimitiveType.Cube);
            cube.transform.position = new Vector3(a, centerPos.y, b);
            cube.transform.localScale = new Vector3(1.3f, 3f, 1f);
            // LookAt turns each cube toward the centre before parenting.
            cube.transform.LookAt(transform);
            cube.transform.SetParent(transform);
            angle += 3;
        }
    }
}
