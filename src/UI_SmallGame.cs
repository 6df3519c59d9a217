using UnityEngine;

/// <summary>
/// The small games' UI: the success panel, shown on "GAME_FINISHED", and the light effect, shown
/// for 2 seconds on "Show_Ef_Light".
/// </summary>
public class UI_SmallGame : MonoBehaviour
{
    public GameObject successPanel;
    public GameObject efLight;

    void Awake()
    {
        MyNotificationCenter.GetInstance().RegisterObserver("GAME_FINISHED", GameFinished);
        MyNotificationCenter.GetInstance().RegisterObserver("Show_Ef_Light", ShowEfLight);
    }

    void OnDestroy()
    {
        MyNotificationCenter.GetInstance().RemoveObserver("GAME_FINISHED", GameFinished);
        MyNotificationCenter.GetInstance().RemoveObserver("Show_Ef_Light", ShowEfLight);
    }

    public void Success()
    {
        successPanel.SetActive(true);
        Singleton<AudioManager>.Instance.PlayEffect("成功");
    }

    void GameFinished(NotifyEvent evt)
    {
        Success();
    }

    void ShowEfLight(NotifyEvent evt)
    {
        efLight.SetActive(true);
        Singleton<WaitToDoSomething>.Instance.DoThis(2, () =>
        {
            efLight.SetActive(false);
        });
    }
}
