/*
 * Sequences the care stages held in objGames through notifications. Each Next_Game asks
 * WaitToDoSomething to wait 2 and then destroys the previous stage and activates the next. After
 * the last stage, GAME_FINISHED is posted instead. Show_Monster, Mosquito_Die and Setup_Diaper
 * from the stage items are handled here, and the last two end in Next_Game.
 */
using UnityEngine;

public class TakeCareBaby_Manager : MonoBehaviour
{
    public GameObject[] objGames;
    private int index = 0;
    /// <summary>
    /// Hidden until the baby is fed; the stage ends when every one is dead.
    /// </summary>
    public GameObject[] mosquitoes;
    private int deadMosquitoes = 0;

    private void Awake()
    {
        // Every registration here is removed in OnDestroy with the same name and handler.
        MyNotificationCenter.GetInstance().RegisterObserver("Next_Game", NextGame);
        MyNotificationCenter.GetInstance().RegisterObserver("Show_Monster", ShowMonster);
        MyNotificationCenter.GetInstance().RegisterObserver("Mosquito_Die", MosquitoDie);
        MyNotificationCenter.GetInstance().RegisterObserver("Setup_Diaper", SetupDiaper);
    }

    private void OnDestroy()
    {
        MyNotificationCenter.GetInstance().RemoveObserver("Next_Game", NextGame);
        MyNotificationCenter.GetInstance().RemoveObserver("Show_Monster", ShowMonster);
        MyNotificationCenter.GetInstance().RemoveObserver("Mosquito_Die", MosquitoDie);
        MyNotificationCenter.GetInstance().RemoveObserver("Setup_Diaper", SetupDiaper);
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void ShowMonster(NotifyEvent evt)
    {
        for (int i = 0; i < mosquitoes.Length; i++)
        {
            mosquitoes[i].SetActive(true);
        }
    }

    void MosquitoDie(NotifyEvent evt)
    {
        deadMosquitoes++;
        // Uses ==, so Next_Game is posted once, when the count reaches the array length; an empty
        // array never triggers it.
        if (deadMosquitoes == mosquitoes.Length)
        {
            MyNotificationCenter.GetInstance().PostNotification(new NotifyEvent("Next_Game", gameObject));
        }
    }

    void SetupDiaper(NotifyEvent evt)
    {
        MyNotificationCenter.GetInstance().PostNotification(new NotifyEvent("Next_Game", gameObject));
    }

    void NextGame(NotifyEvent evt)
    {
        index++;

        // With three stages, the first Next_Game moves index to 1 and activates objGames[1]. The
        // third Next_Game makes index 3 and posts GAME_FINISHED without touching objGames.
        if (index >= objGames.Length)
        {
            MyNotificationCenter.GetInstance().PostNotification(new NotifyEvent("GAME_FINISHED", this.gameObject));
            return;
        }
        MyNotificationCenter.GetInstance().PostNotification(new NotifyEvent("Show_Ef_Light", this.gameObject));
        Singleton<WaitToDoSomething>.Instance.DoThis(2, () =>
        {
            // Unity's null test also passes for an already destroyed object, so a stage that
            // removed itself is skipped.
            if (objGames[index - 1] != null)
            {
                DestroyObject(objGames[index - 1]);
            }

            objGames[index].SetActive(true);
        });
    }
}
