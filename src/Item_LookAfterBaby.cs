/*
 * Drives one draggable item in the formula stage through a per-frame state machine. Tapping the
 * item while it waits starts a drag, and the item follows the pointer while the button is held. On
 * release, the item either completes a step near its target or glides back to where the drag
 * began. Behaviour branches on the object's name. The "勺子" path advances stepScoop and relies on
 * armature completion events handled by ToShowNextItem_LookAfterBaby, which put the scoop back
 * into wait for its next step. Tap hints from Tips_Touch move to each next target.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using DragonBones;

/// <summary>
/// Item_LookAfterBaby's Update only acts on wait, move and moveToLastPos; moveToBottle and
/// moveToPower fall to its default case, which does nothing.
/// </summary>
public enum State
{
    /// <summary>
    /// 等待接触碰撞物体
    /// </summary>
    wait = 0,

    /// <summary>
    /// 可以拖拽物体
    /// </summary>
    move = 1,

    /// <summary>
    /// 移动到上一个位置
    /// </summary>
    moveToLastPos = 2,

    /// <summary>
    /// 移动到奶瓶
    /// </summary>
    moveToBottle = 3,

    /// <summary>
    /// 移动到奶粉
    /// </summary>
    moveToPower = 4,

    /// <summary>
    /// 失效忙碌
    /// </summary>
    disable = 5,
}


/// <summary>
/// Drag item for the formula stage. Its object name picks the behaviour: "水瓶" pours once into the
/// milk bottle, and "勺子" walks through the stepScoop steps.
/// </summary>
public class Item_LookAfterBaby : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so if several objects carry this component, Instance() returns whichever ran
    /// Awake last.
    /// </summary>
    private static Item_LookAfterBaby _instance;
    public Vector2 defaultPos;
    public LayerMask mask;
    private Vector2 mousePos;
    /// <summary>
    /// Units per second for the glide back in MoveToSomeWhere; at 60 frames per second that is 0.25
    /// units a frame.
    /// </summary>
    private float moveToDefaultSpeed = 15f;
    public float closeDistance = 1;
    private bool isFirstClick = true;
    public GameObject powder;
    public GameObject bottle;
    /// <summary>
    /// Scoop progress: 1 drops on powder (Powdered_milk), 2 and 4 drop on bottle (Stp3), 3 drops on
    /// powder (Cover_the_lid). MoveToTarget raises it by one per successful drop, and 5 means done.
    /// </summary>
    public int stepScoop = 1;
    public GameObject effect;
    /// <summary>
    /// The completion listener places the scoop at targetPos1 after Powdered_milk and at targetPos2
    /// after Stp3 or Cover_the_lid.
    /// </summary>
    public Vector2 targetPos1 = new Vector2(3, 0);
    public Vector2 targetPos2 = new Vector2(-3, 0);

    public State state;
    /// <summary>
    /// Position when the current drag began; a missed drop glides back here.
    /// </summary>
    private Vector2 lastPos;

    public static Item_LookAfterBaby Instance()
    {
        return _instance;
    }


    void Awake()
    {
        _instance = this;
    }
    // Use this for initialization
    void Start()
    {
        
        transform.position = defaultPos;
        //默认盖上瓶盖
        if (gameObject.name == "水瓶")
        {
            bottle.GetComponent<UnityArmatureComponent>().animation.Play("Stp1", 1);
        }
        if (gameObject.name == "勺子")
        {
            powder.GetComponent<UnityArmatureComponent>().animation.Play("Bottle_cap", 1);
        }

        // First hint sits one unit above the item to invite the opening tap.
        Singleton<Tips_Touch>.Instance.ShowClick(transform.position + Vector3.up);
    }

    // Update is called once per frame
    void Update()
    {
        switch (state)
        {
            case State.wait:
                UpdateWait();
                break;
            case State.move:
                UpdateMove();
                break;
            case State.moveToLastPos:
                UpdateMoveToLastPos(lastPos);
                break;
            case State.disable:
                break;
            default:
                break;
        }
    }

    void UpdateWait()
    {
        
        if (Input.GetMouseButtonDown(0))
        {//判断是否是触摸到了UI
            // Clicks landing on UI are ignored, so an overlay button does not also pick up the
            // item.
            if (EventSystem.current.IsPointerOverGameObject())
            {
                Debug.Log("点击到UI返回");
                return;
            }

            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit2D hit2D = Physics2D.Raycast(ray.origin, ray.direction, 1, mask);

            if (hit2D)
            {
                // Only a hit on this very object starts a drag; a hit on another item's collider
                // leaves this one waiting.
                if (hit2D.collider.gameObject == gameObject)
                {                   
                    Singleton<AudioManager>.Instance.PlayEffect("按钮");
                    lastPos = transform.position;
                    state = State.move;
                    Singleton<Tips_Touch>.Instance.Close();

                    if (gameObject.name == "水瓶")
                    {
                        Singleton<Tips_Touch>.Instance.ShowClick(bottle.transform.position + Vector3.up);
                    }
                    if (gameObject.name == "勺子")
                    {
                        // The hint jumps to the target of the current step, matching the switch in
                        // UpdateMove.
                        switch (stepScoop)
                        {
                            case 1:
                                Singleton<Tips_Touch>.Instance.ShowClick(powder.transform.position + Vector3.up);
                                break;
                            case 2:
                            case 4:
                                Singleton<Tips_Touch>.Instance.ShowClick(bottle.transform.position + Vector3.up);
                                break;
                            case 3:
                                Singleton<Tips_Touch>.Instance.ShowClick(powder.transform.position + Vector3.up);
                                break;
                            default:
                                break;
                        }
                    }
                        
                }
            }
        }
    }

    void UpdateMove()
    {

        // mousePos is refreshed only while the button is held, so on the release frame the drop
        // tests use the pointer position from the last held frame.
        if (Input.GetMouseButton(0))
        {
            //旋转
            if (gameObject.name == "水瓶")
            {
                // The 45° tilt stays while dragging and is reset by UpdateMoveToLastPos if the
                // drop misses.
                gameObject.transform.eulerAngles = new Vector3(0, 0, 45);
        }
            mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            transform.position = mousePos;
        }
        if (gameObject.name == "水瓶")
        {
            if (Input.GetMouseButtonUp(0))
            {
                // A drop within closeDistance world units of the milk bottle (1 by default) counts as
                // a pour.
                if ((mousePos - (Vector2)bottle.transform.position).magnitude <= closeDistance)
                {

                    bottle.GetComponent<UnityArmatureComponent>().animation.Play("Stp2", 1);
                    // Setting disable keeps Update from acting again before Destroy takes effect
                    // at the end of the frame.
                    state = State.disable;

                    Destroy(gameObject);
                    Singleton<Tips_Touch>.Instance.Close();
                    Singleton<AudioManager>.Instance.PlayEffect("倒液体的声音");
                }
            }

            // Uses the same mousePos as the pour check above, so each release either pours or
            // returns, never both.
            if (Input.GetMouseButtonUp(0))
        {
            if ((mousePos - (Vector2)bottle.transform.position).magnitude > closeDistance)
            {
                state = State.moveToLastPos;
            }
        }
    }

        if (gameObject.name == "勺子")
        {
            // Each step maps to its drop target and the clip that target plays; other values of
            // stepScoop do nothing on release.
            switch (stepScoop)
            {
                case 1:
                    MoveToTarget(powder,"Powdered_milk");
                    break;
                case 2:
                case 4:
                    MoveToTarget(bottle,"Stp3");
                    break;
                case 3: //盖盖子
                    MoveToTarget(powder,"Cover_the_lid");
                    break;
                default:
                    break;
            }

        }
    }

    /// <summary>
    /// Handles a scoop release against target. A drop within closeDistance advances stepScoop and
    /// plays animName on the target; a drop farther away sends the scoop back to lastPos.
    /// </summary>
    void MoveToTarget(GameObject target,string animName)
    {
        if (Input.GetMouseButtonUp(0))
        {
            if ((mousePos - (Vector2)target.transform.position).magnitude <= closeDistance)
            {
                stepScoop++;

                // After the increment, 3 or 5 means the drop was onto the bottle from step 2 or 4.
                // The scoop then stays visible at (-3, 0.5), sets its Animator isPlay flag and
                // gets an effect child. A new value of 2 or 4 means a powder drop.
                if (stepScoop == 3 || stepScoop == 5)
                {
                    transform.position = new Vector3(-3, 0.5f);
                    gameObject.GetComponent<Animator>().SetBool("isPlay", true);
                    target.GetComponent<UnityArmatureComponent>().animation.Play(animName, 1);
                    GameObject go = Instantiate(effect);
                    // Parenting with worldPositionStays false lets the following localPosition
                    // place the effect relative to the scoop.
                    go.transform.SetParent(transform, false);
                    go.transform.localPosition = new Vector2(-1.38f, 0.25f);
                    state = State.disable;
                    Singleton<AudioManager>.Instance.PlayEffect("加粉末");
                }
                else
                {
                    target.GetComponent<UnityArmatureComponent>().animation.Play(animName, 1);
                    state = State.disable;
                    // Hidden rather than destroyed, because ToShowNextItem_LookAfterBaby
                    // reactivates it when Powdered_milk or Cover_the_lid completes.
                    gameObject.SetActive(false);
                    Singleton<AudioManager>.Instance.PlayEffect("刷1");
                }              
                Singleton<Tips_Touch>.Instance.Close();
            }
        }
        if (Input.GetMouseButtonUp(0))
        {
            // Same mousePos as the success test, so a successful drop never also triggers the
            // return.
            if ((mousePos - (Vector2)target.transform.position).magnitude > closeDistance)
            {
                state = State.moveToLastPos;
            }
        }

    }

    /// <summary>
    /// Called every frame while in moveToLastPos; the parameter shadows the field of the same name.
    /// Rotation snaps to zero at once, undoing the water bottle's tilt, while the position glides.
    /// </summary>
    public void UpdateMoveToLastPos(Vector2 lastPos)
    {
        MoveToSomeWhere(lastPos, moveToDefaultSpeed, State.wait);
        transform.eulerAngles = Vector3.zero;
    }

    void MoveToSomeWhere(Vector2 targetPos, float speed, State nextState)
    {

        Vector2 curPos = transform.position;

        // MoveTowards never steps past targetPos, so the item cannot overshoot.
        Vector2 dest = Vector2.MoveTowards(curPos, targetPos, speed * Time.deltaTime);

        transform.position = dest;

        // Arrival is tested on the position before this frame's step, so the snap and state change
        // come one frame after reaching the target. For example, at 0.6 units away and 0.25 per
        // frame, the item steps to 0.35, 0.1 and then 0, and switches state on the fourth frame.
        if ((curPos - targetPos).magnitude <= 0.01f)
        {
            transform.position = targetPos;
            state = nextState;
            // No hint is shown once stepScoop has reached 5.
            if (stepScoop != 5)
            {
                Singleton<Tips_Touch>.Instance.ShowClick(transform.position + Vector3.up);
            }
        }
    }
}
