/*
 * Handles one drag-and-drop part of the toy-assembly step. The part starts at a fixed point and is
 * picked up by a click on its own collider. Released within closeDistance of targetPos, it snaps
 * there, plays its placing animation and stops. Released elsewhere, it glides back to the start
 * point. EndAnim advances Manager_PrepareGift.toyStep and reveals the next toy part. After the
 * last part, it posts the light-effect notification and then GAME_FINISHED two seconds later.
 * Objects named 把手 and 电池0-大 (2) get special animation and light handling.
 */
using UnityEngine;
using UnityEngine.UI;

public class FogToy_PrepareGift : MonoBehaviour
{
    /// <summary>
    /// disable has no work in Update; the part stays put until EndAnim runs.
    /// </summary>
    enum FogToyState
    {
        wait,
        move,
        moveToDefault,
        disable,
    }

    private FogToyState fogToyState;

    /// <summary>
    /// The fixed start point, applied in Awake and used as the return target.
    /// </summary>
    private Vector2 startPos = new Vector2(5, 0);
    private Vector2 mousePos;
    public Vector2 targetPos;

    private float closeDistance = 1;
    private float moveToDefaultSpeed = 30;
    public LayerMask mask;

    public GameObject tipPrefab;
    private GameObject objTip;

    /// <summary>
    /// Switched on only by the part named 电池0-大 (2).
    /// </summary>
    public GameObject[] lampLidLights;
    void Awake()
    {
        // Set in Awake so that Start places the hint at the new position.
        transform.position = startPos;
    }

    void Start()
    {
        Singleton<Tips_Touch>.Instance.ShowClick(transform.position + Vector3.up);
    }

    void Update()
    {
        switch (fogToyState)
        {
            case FogToyState.wait:
                UpdateWait();
                break;
            case FogToyState.move:
                UpdateMove();
                break;
            case FogToyState.moveToDefault:
                UpdateMoveToDefault();
                break;
            case FogToyState.disable:
                break;
        }
        Debug.Log(fogToyState);
    }

    void UpdateWait()
    {
        if (Input.GetMouseButtonDown(0))
        {
            if (UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject())
            {
                Debug.Log("点击到UI返回");
                return;
            }
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit2D hit = Physics2D.Raycast(ray.origin, ray.direction, 1, mask);
            // Uses a 1-unit ray filtered by mask; only this object's collider counts.
            if (hit && hit.collider.gameObject == gameObject)
            {
                fogToyState = FogToyState.move;
                Singleton<AudioManager>.Instance.PlayEffect("按钮",false);
                // The hint appears one unit above the drop target.
                Singleton<Tips_Touch>.Instance.ShowClick(targetPos + Vector2.up);
            }
        }
    }

    void UpdateMove()
    {
        if (Input.GetMouseButton(0))
        {
            mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            transform.position = mousePos;
            // The part named 把手 stops its animation while dragged and restarts it once placed.
            if (gameObject.name == "把手")
            {
                gameObject.GetComponent<Animator>().SetBool("isPlay", false);
            }
        }

        if (Input.GetMouseButtonUp(0))
        {
            // Example: with targetPos (0,0) and a release at (0.5,0.5), the distance is about
            // 0.71, so the part snaps.
            if ((mousePos - targetPos).magnitude <= closeDistance)
            {
                transform.position = targetPos;
                if (gameObject.name == "把手")
                {
                    gameObject.GetComponent<Animator>().SetBool("isPlay", true);
                }
                else
                {
                    // Every part other than 把手 plays its placing animation through this flag.
                    gameObject.GetComponent<Animator>().SetBool("isPlayEndAnim", true);
                }
                Destroy(objTip);
                fogToyState = FogToyState.disable;
                Singleton<AudioManager>.Instance.PlayEffect("点击",false);
                Singleton<Tips_Touch>.Instance.Close();
            }
        }

        // A release outside the radius sends the part back.
        if (Input.GetMouseButtonUp(0))
        {
            if ((mousePos - targetPos).magnitude > closeDistance)
            {
                fogToyState = FogToyState.moveToDefault;
            }
        }
    }

    void UpdateMoveToDefault()
    {
        // Glides back at 30 units per second, then waits for a new click.
        MoveToSomeWhere(startPos, moveToDefaultSpeed, FogToyState.wait);
    }

    private void MoveToSomeWhere(Vector2 targetPos, float speed, FogToyState nextState)
    {
        Vector2 curPos = transform.position;
        Vector2 newPos = Vector2.MoveTowards(curPos, targetPos, speed * Time.deltaTime);
        transform.position = newPos;

        // Distance is checked before the move, so the snap comes a frame after arrival.
        if ((curPos - targetPos).magnitude <= 0.01f)
        {
            transform.position = targetPos;
            fogToyState = nextState;
            Singleton<Tips_Touch>.Instance.ShowClick(transform.position + Vector3.up);
        }
    }

    public void EndAnim()
    {
        if (gameObject.name == "电池0-大 (2)")
        {
            for (int i = 0; i < lampLidLights.Length; i++)
            {
                lampLidLights[i].SetActive(true);
            }
        }

        // toyStep starts at 1 because DeleteBed shows toy parts 0 and 1 together. With four parts,
        // steps 2 and 3 reveal parts 2 and 3, and step 4 ends the game.
        Manager_PrepareGift.Instance().toyStep++;
        int toyStep = Manager_PrepareGift.Instance().toyStep;
        if (toyStep <= Manager_PrepareGift.Instance().toyComponents.Length - 1)
        {
            Manager_PrepareGift.Instance().toyComponents[toyStep].SetActive(true);
            Destroy(gameObject.GetComponent<FogToy_PrepareGift>());
        }
        else
        {
           
            MyNotificationCenter.GetInstance().PostNotification(new NotifyEvent("Show_Ef_Light", gameObject));
            // This script stays on the object, in disable, during the two-second wait.
            Singleton<WaitToDoSomething>.Instance.DoThis(2, () =>
            {
                MyNotificationCenter.GetInstance().PostNotification(new NotifyEvent("GAME_FINISHED", gameObject));
                Destroy(gameObject.GetComponent<FogToy_PrepareGift>());
            });
        }
    }

}
