/*
 * Runs one drag-and-drop part of the bed-building step as a small state machine driven from
 * Update. A click on this object's own collider starts a drag that follows the mouse. A part with
 * a tip area snaps into place when released within closeDistance of the tip, plays its animation
 * and waits for EndAnim. Released anywhere else, it glides back to its start point. A part without
 * a tip is sent to targetPos only when its trigger touches an object tagged 床. EndAnim advances
 * Manager_PrepareGift.bedStep, reveals the next part or the bed pieces, and removes this script.
 */
using UnityEngine;

public class Component_PrepareGift : MonoBehaviour
{
    /// <summary>
    /// The enable value has no case in Update, so an object in that state simply idles.
    /// </summary>
    enum ComponentState
    {
        wait,
        move,
        moveToDefault,
        moveToBed,
        disable,
        enable
    }

    /// <summary>
    /// Starts as wait, the first enum member and so the default value.
    /// </summary>
    private ComponentState componentState;

    public LayerMask mask;

    /// <summary>
    /// 与其对应的提示区
    /// </summary>
    public GameObject correspondingTip;
    /// <summary>
    /// Serves as the hint location and the glide destination for parts without a tip.
    /// </summary>
    public Vector2 targetPos;

    /// <summary>
    /// Both the default position and the default layer are captured in Start and restored later.
    /// </summary>
    private Vector2 defaultPos;
    private int defaultLayer;

    private Vector2 tipPos;
    private Vector2 mousePos;
    /// <summary>
    /// Drop radius in world units around tipPos.
    /// </summary>
    private float closeDistance = 1;
    private float moveToDefaultSpeed = 30;
    private float moveToBedSpeed = 5;
    /// <summary>
    /// Sorting order used while dragging, so the part draws above its neighbours.
    /// </summary>
    private int maxLayer = 10;
    // Use this for initialization
    void Start()
    {
        if (correspondingTip != null)
        {
            correspondingTip.SetActive(true);
            // Read only when a tip exists, because only that path changes the sorting order.
            defaultLayer = gameObject.GetComponent<SpriteRenderer>().sortingOrder;
            tipPos = correspondingTip.transform.position;
        }
        defaultPos = transform.position;

        Singleton<Tips_Touch>.Instance.ShowClick(transform.position);
    }

    // Update is called once per frame
    void Update()
    {
        switch (componentState)
        {
            case ComponentState.wait:
                UpdateWait();
                break;
            case ComponentState.move:
                UpdateMove();
                break;
            case ComponentState.moveToDefault:
                UpdateMoveToDefault();
                break;
            case ComponentState.moveToBed:
                UpdateMoveToBed();
                break;
            case ComponentState.disable:
                // Only the part with this exact name starts the bed removal. Switching to enable
                // ensures the coroutine starts once.
                if (gameObject.name == "摇床-6 (1)枕头 (1)")
                {
                    Manager_PrepareGift.Instance().corDeleteBed = StartCoroutine(Manager_PrepareGift.Instance().DeleteBed());
                    componentState = ComponentState.enable;
                }
                break;
        }
    }

    private void UpdateWait()
    {

        if (Input.GetMouseButtonDown(0))
        {
            // Clicks landing on UI are ignored.
            if (UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject())
            {
                Debug.Log("点击到UI返回");
                return;
            }
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            // Takes hits up to 1 unit along the camera ray, filtered by mask. Only a hit on this
            // object's own collider starts the drag.
            RaycastHit2D hit = Physics2D.Raycast(ray.origin, ray.direction, 1, mask);
            if (hit && hit.collider.gameObject == gameObject)
            {
                componentState = ComponentState.move;
                Singleton<AudioManager>.Instance.PlayEffect("按钮",false);
                // Points the hint at where the part should go.
                Singleton<Tips_Touch>.Instance.ShowClick(correspondingTip != null ? tipPos : targetPos);
            }
        }
    }

    private void UpdateMove()
    {
        if (Input.GetMouseButton(0))
        {
            mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            transform.position = mousePos;

            if (correspondingTip != null)
            {
                // Raised every held frame. It is restored only on a successful drop.
                GetComponent<SpriteRenderer>().sortingOrder = maxLayer;
            }
        }
        if (correspondingTip != null)
        {
            if (Input.GetMouseButtonUp(0))
            {
                // Uses the last held-frame mouse position. For example, with tipPos (2,1) and a
                // release at (2.6,1.5), the distance is about 0.78, which is within 1, so the part
                // snaps.
                if ((mousePos - tipPos).magnitude <= closeDistance)
                {
                    transform.position = tipPos;
                    gameObject.GetComponent<SpriteRenderer>().sortingOrder = defaultLayer;
                    correspondingTip.SetActive(false);
                    // EndAnim clears this flag later.
                    gameObject.GetComponent<Animator>().SetBool("isPlay", true);
                    componentState = ComponentState.disable;
                    Singleton<AudioManager>.Instance.PlayEffect("摆1",false);
                    Singleton<Tips_Touch>.Instance.Close();
                }
            }
            // A miss sends the part home.
            if (Input.GetMouseButtonUp(0))
            {
                if ((mousePos - tipPos).magnitude > closeDistance)
                {
                    componentState = ComponentState.moveToDefault;
                }
            }
        }
        else
        {

            // Without a tip, any release sends it home. It reaches the bed only through
            // OnTriggerEnter2D.
            if (Input.GetMouseButtonUp(0))
            {
                componentState = ComponentState.moveToDefault;
            }
        }
    }

    private void UpdateMoveToDefault()
    {
        MoveToSomeWhere(defaultPos, moveToDefaultSpeed, ComponentState.wait);
    }

    private void UpdateMoveToBed()
    {
        // Glides more slowly, at 5 units per second, and then stops in disable.
        MoveToSomeWhere(targetPos, moveToBedSpeed, ComponentState.disable);
    }

    public void EndAnim()
    {

        gameObject.GetComponent<Animator>().SetBool("isPlay", false);

        Manager_PrepareGift.Instance().bedStep++;

        int bedStep = Manager_PrepareGift.Instance().bedStep;
        //在第6步之前都是显示对应的componnet
        if (bedStep <= Manager_PrepareGift.Instance().components.Length - 1)
        {
            Manager_PrepareGift.Instance().components[bedStep].SetActive(true);
        }
        else//在第6步开始显示摇床的部件
        {
            for (int i = 0; i < Manager_PrepareGift.Instance().bedScak.Length; i++)
            {
                Manager_PrepareGift.Instance().bedScak[i].SetActive(true);
            }
        }
        // Removes only this script; the GameObject stays.
        Destroy(gameObject.GetComponent<Component_PrepareGift>());
    }


    void OnTriggerEnter2D(Collider2D collision)
    {
        //如果触碰到的是床并且物体本身没有提示的话
        if (correspondingTip == null && collision.gameObject.tag == "床")
        {
            Debug.Log("床");
            // This can fire mid-drag, which ends the drag because UpdateMove stops running.
            componentState = ComponentState.moveToBed;
        }
    }

    /// <summary>
    /// The parameter targetPos shadows the field of the same name.
    /// </summary>
    private void MoveToSomeWhere(Vector2 targetPos, float speed, ComponentState nextState)
    {
        Vector2 curPos = transform.position;
        Vector2 newPos = Vector2.MoveTowards(curPos, targetPos, speed * Time.deltaTime);
        transform.position = newPos;

        // The distance is measured before this frame's step, so the snap lands a frame after
        // arrival. At speed 30 and deltaTime 0.02, each frame covers 0.6 units.
        if ((curPos - targetPos).magnitude <= 0.01f)
        {
            transform.position = targetPos;
            componentState = nextState;
            Singleton<Tips_Touch>.Instance.ShowClick(transform.position + Vector3.up);
        }
    }

}
