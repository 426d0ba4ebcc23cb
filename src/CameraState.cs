/*
 * Switches the camera between a menu view and a battle view using half-second DOTween moves and
 * rotations. Returning to the menu also clears towers and enemies, destroys every Gold-tagged
 * object, hides the banner and resets three GameManager values. Entering battle starts the
 * player's battle state.
 */
using DG.Tweening;
using UnityEngine;

public class CameraState : MonoBehaviour
{
    public static CameraState Instance;

    public Vector3 startPos = new Vector3(0, 18f, -15f);
    public Vector3 startRotate = new Vector3(45f, 0, 0);
    public Vector3 endPos = new Vector3(0, 14f, -20f);
    public Vector3 endRotate = new Vector3(30f, 0, 0);

    public Vector3 offest = new Vector3(0, 14f, -20f);
    private void Start()
    {
        Instance = this;

        OnMainCamera();
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.B))
        {
        }
    }

    public void OnMainCamera()
    {
        // Clearing enemy data first removes the towers and spawned enemies left from a previous
        // battle.
        EnemyPos.Instance.OnCleanData();
        Debug.Log("=======================" +startPos);
        transform.DOMove(startPos, 0.5f).OnComplete(delegate { });
        transform.DOLocalRotate(startRotate, 0.5f, RotateMode.Fast);

        AdsManager.Instance.UI_HideBanner();
        GameObject[] array = GameObject.FindGameObjectsWithTag("Gold");
        foreach (GameObject o in array)
        {
            Destroy(o);
        }

        GameManager.Instance.super_leng = 0;
        GameManager.Instance.speed_max = 1;
        GameManager.Instance.attack_max = 0;
    }

    public void OnBattleCamera()
    {
        MyPlayerTuoLuo.Instance.OnBattleState();
        transform.DOLocalRotate(endRotate, 0.5f, RotateMode.Fast);
        transform.DOMove(endPos, 0.5f).OnComplete(delegate
        {
            // Zeroing wudi_time when the move finishes lets PlayerTuoLuo's countdown go negative
            // on its next step, which hides the shield.
            MyPlayerTuoLuo.Instance.wudi_time = 0;
        });
    }
}
