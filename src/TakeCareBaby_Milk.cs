/*
 * Draggable feeding bottle. The hints follow the drag, and a drop on the hit target snaps the
 * bottle beside that target and plays Drink once while the baby loops Feed. When the clip ends,
 * the baby switches to Sleep, Show_Monster is posted to reveal the mosquitoes, and the bottle
 * destroys itself.
 */
using UnityEngine;
using DragonBones;

public class TakeCareBaby_Milk : Common_Item
{
    public UnityArmatureComponent bone;
    public UnityArmatureComponent baby;
    public GameObject objDest;

    // Use this for initialization
    void Start()
    {
        // Freezes the bottle on Drink's first frame until the feed starts.
        bone.animation.GotoAndStopByProgress("Drink", 0);
        originPos = transform.position;
        state = State.idle;

        Singleton<Tips_Touch>.Instance.ShowClick(transform.position + Vector3.up);
    }

    public override void Idle()
    {
        base.Idle();
        Singleton<Tips_Touch>.Instance.ShowClick(transform.position + Vector3.up);
    }

    public override void TouchDown()
    {
        base.TouchDown();
        Singleton<Tips_Touch>.Instance.ShowClick(objDest.transform.position + Vector3.up);
    }

    public override void TouchUp()
    {
        base.TouchUp();
        Singleton<Tips_Touch>.Instance.Close();
    }

    public override void TouchUpOnHit()
    {
        base.TouchUpOnHit();
        transform.position = objHit.transform.position + new Vector3(1.5f, 0.6f, 0);
        Singleton<Tips_Touch>.Instance.Close();
        // Disabling the target's collider stops a second drop from starting another feed.
        objHit.GetComponent<Collider2D>().enabled = false;
        state = State.wait;
        // playTimes 0 loops Feed until Sleep replaces it.
        baby.animation.Play("Feed", 0);
        DragonBones.AnimationState animationState = bone.animation.GotoAndPlayByProgress("Drink", 0, 1);

        Singleton<WaitToDoSomething>.Instance.DoThis(animationState.totalTime, () =>
        {
            baby.animation.Play("Sleep", 0);
            //广播喂奶完成事件，显示蚊子
            MyNotificationCenter.GetInstance().PostNotification(new NotifyEvent("Show_Monster", this.gameObject));

            DestroyObject(this.gameObject);
        });
    }
}
