/*
 * Runs the side-scrolling runner. Awake publishes a static instance that the player and ring
 * scripts use. Start spawns the player and attaches camera follow. Start also launches a coroutine
 * that keeps spawning batches of barriers ahead, with a star after a random number of barriers and
 * a protective ring after a random number of stars. Update counts whole seconds, speeds the player
 * up after five seconds and ends a pill run after ten. It also prunes old map segments and
 * barriers left far behind. ShowDie and ReplayGame tear the level down and rebuild it around a new
 * player.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 单例模式
/// </summary>
public class Manager_Parkour : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake; the last Awake to run wins.
    /// </summary>
    private static Manager_Parkour _instance;

    public GameObject explosionEffect;

    public Vector2 diePos;
    public GameObject replyPopup;
    public GameObject startGamePopup;
    /// <summary>
    /// 障碍物 星星  防护圈  出生位置
    /// </summary>
    public BarrierData[] barrierPrefabs;
    public GameObject playerPrefab;
    public GameObject starPrefab;
    public Transform barrierHolder;

    public Text timeText;
    public Text chanceText;
    public Text starNumText;
    public GameObject camera;

    public float bornPosY1 = 1.7f;
    public float bornPosY2 = -1.7f;
    /// <summary>
    /// bornPosX is where the next barrier spawns and grows by bornDistance after each one.
    /// </summary>
    private float bornPosX = 11;
    private float bornDistance = 12;

    /// <summary>
    /// Five barriers are spawned per batch, followed by a four-second pause.
    /// </summary>
    private int createNum = 5;
    private float waitTime = 4;

    /// <summary>
    /// The integer Random.Range excludes its maximum, so stars come every 1 or 2 barriers and rings
    /// every 3 or 4 stars.
    /// </summary>
    private int toCreateStarCountMin = 1;
    private int toCreateStarCountMax = 3;
    public int chance = 6;
    public int starNum;

    public GameObject protectRing;

    private float time;
    private float timeCounter;

    private float bornPosY;
    private int toCreateStarCount;
    /// <summary>
    /// Holds the newest spawning coroutine so ShowDie can stop the chain.
    /// </summary>
    private Coroutine cor;

    public float fastSpeed = 12;  //加速到的期望速度
    private float toFastSpeedTime = 5;
    //创建保护罩
    private int toCreateRingCountMin = 3;
    private int toCreateRingCountMax = 5;
    private int toCreateRingCount;
    public Vector2 playerDefaultPos;
    public BoxCollider2D boxColliderTouch;

    private bool isEatPill;
    private bool gameOver;

    public GameObject mapPrefab;
    public Transform mapHolder;

    /// <summary>
    /// Becomes null once the player destroys itself after dying.
    /// </summary>
    public GameObject playerObj;

    public static Manager_Parkour Instance()
    {
        return _instance;
    }

    private void Awake()
    {
        _instance = this;
    }

    /// <summary>
    /// 死亡特效
    /// </summary>
    public void ShowDie()
    {
        // diePos is written by Player_Parkour when the Die animation starts.
        GameObject obj = GameObject.Instantiate(explosionEffect);
        obj.transform.position = diePos;
        // Removing the follow script freezes the camera. StartGame and ReplayGame attach a fresh
        // one.
        Destroy(camera.GetComponent<CameraFollow_Parkour>());
        StartCoroutine(ShowReplyPopup());
        if (cor != null)
        {
            StopCoroutine(cor);
            cor = null;
        }
    }

  

    void Start()
    {
        replyPopup.SetActive(false);
        toCreateStarCount = Random.Range(toCreateStarCountMin, toCreateStarCountMax);
        toCreateRingCount = Random.Range(toCreateRingCountMin, toCreateRingCountMax);
        cor = StartCoroutine(CreateBarriers());
        chanceText.text = chance.ToString();
        // The pill run is active only if the stored string is exactly "true".
        isEatPill = PlayerPrefs.GetString("isEatPill") == "true";
        StartGame();
    }

    public void StartGame()
    {
        startGamePopup.SetActive(false);
        playerObj = GameObject.Instantiate(playerPrefab);
        playerObj.transform.position = playerDefaultPos;
        camera.AddComponent<CameraFollow_Parkour>();
    }


    /// <summary>
    /// Each call spawns one batch and then restarts itself. Starting from x = 11 with a spacing of
    /// 12, the first batch lands at 11, 23, 35, 47 and 59, and the next batch begins at 71.
    /// </summary>
    IEnumerator CreateBarriers()
    {
        for (int i = 0; i < createNum; i++)
        {
            int index = Random.Range(0, barrierPrefabs.Length);
            GameObject obj = GameObject.Instantiate(barrierPrefabs[index].pref);
            toCreateStarCount--;
            obj.transform.SetParent(barrierHolder, false);
            // Lane 1 mirrors the barrier vertically with a y scale of -1 and subtracts the offset
            // so the mirror matches.
            int lane = Random.Range(0, 2);
            if (lane == 0)
            {
                bornPosY = bornPosY1;
                obj.transform.position = new Vector2(bornPosX, bornPosY) + barrierPrefabs[index].offset;
            }
            else
            {
                bornPosY = bornPosY2;      //出生在y2
                obj.transform.localScale = new Vector2(1, -1);
                obj.transform.position = new Vector2(bornPosX, bornPosY) - barrierPrefabs[index].offset;
            }

            if (toCreateStarCount == 0)
            {
                // The star spawns 5 units past its barrier in the same lane.
                GameObject objStar = GameObject.Instantiate(starPrefab);
                objStar.transform.SetParent(barrierHolder, false);
                objStar.transform.position = new Vector2(bornPosX + 5, bornPosY);
                toCreateStarCount = Random.Range(toCreateStarCountMin, toCreateStarCountMax);

                toCreateRingCount--;
                if (toCreateRingCount == 0)
                {
                    GameObject obj_protectRing = GameObject.Instantiate(protectRing);
                    obj_protectRing.transform.SetParent(barrierHolder, false);
                    // The ring spawns one spacing ahead, where the next barrier will go.
                    obj_protectRing.transform.position = new Vector2(bornPosX + bornDistance, bornPosY);
                    toCreateRingCount = Random.Range(toCreateRingCountMin, toCreateRingCountMax);
                }
            }
            bornPosX += bornDistance;
        }
        yield return new WaitForSeconds(waitTime);
        // The coroutine is reassigned so that StopCoroutine in ShowDie hits the live link.
        cor = StartCoroutine(CreateBarriers());
    }

    public void ReplayGame()
    {
        // Undoes the pause applied by ShowReplyPopup.
        Time.timeScale = 1;
        timeCounter = 0;
        timeText.text = timeCounter.ToString();
        replyPopup.SetActive(false);
        bornPosX = 10;
        // A replay starts with 3 chances instead of the inspector value.
        chance = 3;
        cor = StartCoroutine(CreateBarriers());
        chanceText.text = chance.ToString();
        playerObj = GameObject.Instantiate(playerPrefab);
        playerObj.transform.position = playerDefaultPos;
        camera.transform.position = new Vector3(0, 0, -10);
        camera.AddComponent<CameraFollow_Parkour>();

        // DestoryAllMaps left the holder empty, so one segment is placed at the origin.
        GameObject obj = GameObject.Instantiate(mapPrefab);
        obj.transform.SetParent(mapHolder, false);
        obj.transform.position = Vector3.zero;
    }

    IEnumerator ShowReplyPopup()
    {
        // Waits in scaled time, which still runs here because the pause comes after the wait.
        yield return new WaitForSeconds(1.5f);
        // The pause stops Update-based motion until ReplayGame restores the time scale.
        Time.timeScale = 0;
        Instance().replyPopup.SetActive(true);
        DestoryAllBarriers();

        DestoryAllMaps();
    }

    void Update()
    {
        // gameOver is set only by the pill-run success below.
        if (gameOver)
            return;
        time += Time.deltaTime;
        // The accumulator resets to 0 rather than subtracting 1, so each second's overshoot is
        // dropped.
        if (time >= 1)
        {
            time = 0;
            timeCounter++;
            timeText.text = timeCounter.ToString();
            if (timeCounter >= toFastSpeedTime&&playerObj!=null)
            {
                // This runs once per second. At a deltaTime of 0.02 it adds 0.4, so a speed of 8
                // reaches 12 after about ten seconds.
                playerObj.GetComponent<Player_Parkour>().moveSpeed += Time.deltaTime * 20;
                if (playerObj.GetComponent<Player_Parkour>().moveSpeed >= fastSpeed)
                    playerObj.GetComponent<Player_Parkour>().moveSpeed = fastSpeed;
            }
            // The stored flag is cleared so that a later run starts as a normal game.
            if (isEatPill && timeCounter >= 10)
            {
                gameOver = true;
                isEatPill = false;
                PlayerPrefs.SetString("isEatPill", "false");
                Singleton<UI_SmallGame>.Instance.Success();
            }
        }

        DestoryMaps();
        DestoryFarAwayBarrier();
    }

    /// <summary>
    /// Barriers more than one map length (19.2) behind the camera are removed. The loop stops
    /// before the last child.
    /// </summary>
    private void DestoryFarAwayBarrier()
    {
        for (int i = 0; i < barrierHolder.childCount - 1; i++)
        {
            if (barrierHolder.GetChild(i).position.x <= camera.transform.position.x - 19.2f)
            {
                DestroyObject(barrierHolder.GetChild(i).gameObject);
            }
        }
    }

    private void DestoryAllBarriers()
    {
        // Destroy takes effect after the frame, so child indices stay valid during the loop.
        for (int i = 0; i < barrierHolder.childCount; i++)
        {
            DestroyObject(barrierHolder.GetChild(i).gameObject);
        }
    }

    private void DestoryAllMaps()
    {
        for (int i = 0; i < mapHolder.childCount; i++)
        {
            DestroyObject(mapHolder.GetChild(i).gameObject);
        }
    }

    private void DestoryMaps()
    {
        // Once four segments exist, the oldest is removed. Because the removal is deferred, at
        // most one segment goes per frame.
        if (mapHolder.childCount >= 4)
        {
            DestroyObject(mapHolder.GetChild(0).gameObject);
        }
    }


}
