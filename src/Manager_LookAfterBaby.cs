/*
 * Runs the formula stage around its item list. Awake shows only the first two entries, and
 * ShowOther reveals the rest when the Stp2 clip completes. Update lets one tap on a collider
 * tagged "奶瓶" play Stp5 on the first item and then post Next_Game when that clip ends. canShake is
 * set by ToShowNextItem_LookAfterBaby, which also polls canLid and reads scoop.
 */
using UnityEngine;
using DragonBones;
using UnityEngine.EventSystems;

public class Manager_LookAfterBaby : MonoBehaviour
{
    private static Manager_LookAfterBaby _instance;
    public GameObject[] fillPowerItems;
    public GameObject scoop;
    public int stepFillPower = 1;
    public bool canShake = false;
    public LayerMask mask;
    public bool canLid;
    public UnityArmatureComponent boyAnim;
    public static Manager_LookAfterBaby Instance()
    {
        return _instance;
    }
    private void Awake()
    {
        // Requires at least two entries; indexes 0 and 1 are shown unconditionally and the rest
        // stay hidden until ShowOther.
        _instance = this;
        //先显示水和勺子，水和盖子
        fillPowerItems[0].SetActive(true);
        fillPowerItems[1].SetActive(true);
        for (int i = 2; i < fillPowerItems.Length; i++)
        {
            fillPowerItems[i].SetActive(false);
        }
    }

    // Use this for initialization
    void Start()
    {
        boyAnim.animation.Play("Idle", 0);
    }

    //下一步
    public void ShowOther()
    {
        for (int i = 2; i < fillPowerItems.Length; i++)
        {
            fillPowerItems[i].SetActive(true);
        }
    }

    // Update is called once per frame
    void Update()
    {
        //奶瓶摇晃 
        if (Input.GetMouseButtonDown(0) && canShake)
        {//判断是否是触摸到了UI
            if (EventSystem.current.IsPointerOverGameObject())
            {
                Debug.Log("点击到UI返回");
                return;
            }

            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit2D hit2D = Physics2D.Raycast(ray.origin, ray.direction, 1, mask);

            if (hit2D)
            {
                if (hit2D.collider.tag == "奶瓶")
                {
                    Singleton<AudioManager>.Instance.PlayEffect("按钮");
                    Singleton<Tips_Touch>.Instance.Close();
                    // Cleared before the clip plays, so further taps during the shake do nothing.
                    canShake = false;
                    DragonBones.AnimationState anim = fillPowerItems[0].GetComponent<UnityArmatureComponent>().animation.Play("Stp5", 1);
                    // Next_Game is posted only after Stp5's totalTime, once the shake has played
                    // through.
                    Singleton<WaitToDoSomething>.Instance.DoThis(anim.totalTime, () =>
                        {
                            MyNotificationCenter.GetInstance().PostNotification(new NotifyEvent("Next_Game", gameObject));
                        });
                }
            }
        }
    }
}
