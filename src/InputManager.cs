using UnityEngine;

/// <summary>
/// Turns a mouse drag during battle into Direction, the offset from the press point with screen y
/// mapped to world z. Direction is not normalised and keeps its last value after release. Other
/// code reaches the instance set in Awake through GetInstance.
/// </summary>
public class InputManager : MonoBehaviour
{
    private static InputManager instance;
    private Vector3 startPosition;
    public Vector3 Direction;
    private float _resetTime;
    public static InputManager GetInstance()
    {
        return instance;
    }
    private void Awake()
    {
        
        instance = this;
    }

    void Start()
    {
        Direction =Vector3.zero;

    }

    void Update()
    {
        if (MyPlayerTuoLuo.Instance.isBattle)
        {
            if (Input.GetMouseButtonDown(0))
            {
                startPosition = Input.mousePosition;
            }
            else if (Input.GetMouseButton(0))
            {
                Vector3 currentPosition = Input.mousePosition;
                Vector3 d = currentPosition - startPosition;
                // E.g. a press at (100,200) dragged to (160,150) gives (60,0,-50), measured in
                // pixels.
                Direction = new Vector3(d.x, 0, d.y);
                _resetTime += Time.deltaTime;
                if (-_resetTime > 0.3f && startPosition != currentPosition)
                {
                    startPosition = Input.mousePosition;
                }
           

            }
            else
            if (Input.GetMouseButtonUp(0))
            {
            
            }
        }
    }

    private void OnInputPhone()
    {
        // A touch variant of the same drag, built from the touch's deltaPosition instead of
        // absolute positions.
        if (Input.GetTouch(0).phase == TouchPhase.Began)
        {
            startPosition = Input.GetTouch(0).deltaPosition;
        }
        else if (Input.GetTouch(0).phase == TouchPhase.Moved)
        {
            Vector3 d = (Vector3)Input.GetTouch(0).deltaPosition - startPosition;
            Direction = new Vector3(d.x, 0, d.y);
        }
        else if (Input.GetTouch(0).phase == TouchPhase.Ended)
        {
        }
    }

}
