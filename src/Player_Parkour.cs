/*
 * Controls the runner's player. Update moves it right at moveSpeed and flips it between the
 * default lane and its mirror when the touch collider is tapped. Update also adds map segments
 * ahead as the player advances. Triggers spend a chance on unshielded obstacle hits, count
 * collected stars, and start the Die animation when chances run out. When the DragonBones
 * animations finish, Hit returns to the looping Rotate, and Die hands over to
 * Manager_Parkour.ShowDie before the player destroys itself.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using DragonBones;


/// <summary>
/// 单例模式
/// </summary>
public class Player_Parkour : MonoBehaviour
{
    private static Player_Parkour _instance;
    public LayerMask mask;
    /// <summary>
    /// Counts map half-lengths, so segment centres fall on whole map lengths.
    /// </summary>
    private int halfMapLengths;
    private float nextMapX;
    /// <summary>
    /// Raised over time by Manager_Parkour up to fastSpeed.
    /// </summary>
    public float moveSpeed = 8;

    /// <summary>
    /// Set and cleared by ProtectRing_Parkour.
    /// </summary>
    public bool hasRing=false;
    public float mapLength = 19.2f;
    public UnityArmatureComponent playerAnim_Pill;
    private bool isDie;
    public static Player_Parkour Instance()
    {
        return _instance;
    }

    private void Awake()
    {
        _instance = this;
    }

    void Start()
    {
        // The first segment is added as soon as the player's x reaches -9.6.
        nextMapX = -mapLength / 2;
        // A play count of 0 loops the animation, while 1 plays it once.
        playerAnim_Pill.animation.Play("Rotate", 0);
        playerAnim_Pill.AddEventListener(EventObject.COMPLETE, ToDoNext);
    }


    void ToDoNext(string type,EventObject eventObj)
    {
        switch (type)
        {
            case EventObject.COMPLETE:
                switch (eventObj.animationState.name)
                {
                    case "Hit":
                        playerAnim_Pill.animation.Play("Rotate", 0);
                        break;
                    case "Die":
                        Manager_Parkour.Instance().ShowDie();
                        Singleton<AudioManager>.Instance.PlayEffect("Boom",false);
                        Destroy(this.gameObject);
                        break;
                }
                break;
        }
    }

    void Update()
    {
        // After death, movement, input and map spawning all stop.
        if (isDie)
            return;
        //控制骨头向右移动
        transform.Translate(Vector3.right * moveSpeed * Time.deltaTime);

        if (Input.GetMouseButtonDown(0)&&!isDie)
        {
            if (EventSystem.current.IsPointerOverGameObject())
            {
                return;
            }
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit2D hit = Physics2D.Raycast(ray.origin, ray.direction, 1, mask);
            if (hit && hit.collider.gameObject == Manager_Parkour.Instance().boxColliderTouch.gameObject)
            {
                // An exact match with the default y moves the player to the mirror lane, and any
                // other y moves it back. For example, 1.7 becomes -1.7, and -1.7 becomes 1.7
                // again.
                if (transform.position.y == Manager_Parkour.Instance().playerDefaultPos.y)
                {
                    transform.position = new Vector2(transform.position.x, -Manager_Parkour.Instance().playerDefaultPos.y);
                }
                else
                {
                    transform.position = new Vector2(transform.position.x, Manager_Parkour.Instance().playerDefaultPos.y);
                }
                Singleton<AudioManager>.Instance.PlayEffect("锤子",false);
            }
        }

        UpdateMap();
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "障碍物" && !hasRing)
        {
            // With chance at 1, a hit drops it to 0, and the check below starts the Die animation.
            if (Manager_Parkour.Instance().chance >= 0)
            {
                Manager_Parkour.Instance().chance--;
                Manager_Parkour.Instance().chanceText.text = Manager_Parkour.Instance().chance.ToString();
                //受伤动画
                playerAnim_Pill.animation.Play("Hit",1);
                Singleton<AudioManager>.Instance.PlayEffect("碰撞1",false);
            }
            if (Manager_Parkour.Instance().chance <= 0)
            {
                playerAnim_Pill.animation.Play("Die",1);

                // Stored so ShowDie places the explosion where the player died.
                Manager_Parkour.Instance().diePos = transform.position;
                isDie = true;
            }
            Debug.Log("障碍物");
        }

        // Stars are counted even while the ring is active.
        if (collision.gameObject.tag == "小星星")
        {
            Destroy(collision.gameObject);
            Manager_Parkour.Instance().starNum++;
            Manager_Parkour.Instance().starNumText.text = Manager_Parkour.Instance().starNum.ToString();
            Singleton<AudioManager>.Instance.PlayEffect("闪亮短暂",false);
        }
    }

   

    private void UpdateMap()
    {
        // The player passes -9.6, 9.6, 28.8 and so on, adding one segment at each.
        if (transform.position.x >= nextMapX)
        {
            nextMapX += mapLength;
            GameObject obj = GameObject.Instantiate(Manager_Parkour.Instance().mapPrefab);
            halfMapLengths += 2;
            obj.transform.SetParent(Manager_Parkour.Instance().mapHolder, false);
            // halfMapLengths rises by 2 each segment, so segments sit at 19.2, 38.4, and so on, one
            // map length apart.
            obj.transform.position = new Vector2(mapLength / 2 * halfMapLengths, 0);
        }
    }
}
