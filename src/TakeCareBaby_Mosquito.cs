/*
 * Wandering mosquito that dies after life taps. While idle, it flies at 2.5 units per second
 * toward random points in a 19.2 by 10.8 area centred on the origin. A non-fatal tap plays a hit
 * clip and holds it in wait. The fatal tap plays Die, then posts Mosquito_Die and destroys the
 * mosquito.
 */
using UnityEngine;
using DragonBones;
using System;

public class TakeCareBaby_Mosquito : Common_Item
{
    public UnityArmatureComponent bone;
    public int life = 2;
    private Vector2 destPos = Vector2.zero;

    // Use this for initialization
    void Start()
    {
        originPos = transform.position;
        state = State.idle;

        MoveToRandomPos();
    }

    public void MoveToRandomPos()
    {
        Vector3 scale = transform.localScale;

        destPos = new Vector2(UnityEngine.Random.Range(-9.6f, 9.6f), UnityEngine.Random.Range(-5.4f, 5.4f));

        // The sign of scale.x faces the mosquito toward its destination; a destination straight
        // above or below counts as leftward.
        if (destPos.x - transform.position.x > 0)
        {
            scale.x = Mathf.Abs(scale.x);
        }
        else
        {
            scale.x = -Mathf.Abs(scale.x);
        }

        transform.localScale = scale;
    }

    public override void TouchDown()
    {
        // With the default life of 2, the first tap plays Hit or Hit2 and the second plays Die.
        life--;
        Singleton<AudioManager>.Instance.PlayEffect("通用动作1");
        if (life <= 0)
        {
            DragonBones.AnimationState animationState = bone.animation.Play("Die", 1);
            Singleton<WaitToDoSomething>.Instance.DoThis(animationState.totalTime, () => 
            {
                MyNotificationCenter.GetInstance().PostNotification(new NotifyEvent("Mosquito_Die", this.gameObject));

                DestroyObject(this.gameObject);
            });

            state = State.disable;
        }
        else
        {
            // Integer Range excludes the upper bound, so this returns 0 or 1 and each hit clip has
            // even odds.
            string animStr = UnityEngine.Random.Range(0, 2) == 0 ? "Hit" : "Hit2";
            DragonBones.AnimationState animationState = bone.animation.Play(animStr, 1);
            state = State.wait;
            Singleton<WaitToDoSomething>.Instance.DoThis(animationState.totalTime, () =>
            {
                bone.animation.Play("Move", 0);
                state = State.idle;
            });
        }
    }

    public override void UpdateIdle()
    {
        base.UpdateIdle();

        Vector2 curPos = transform.position;
        transform.position = Vector2.MoveTowards(curPos, destPos, Time.deltaTime * 2.5f);

        // Arrival is tested on the position before this frame's move, so a new destination is
        // picked one frame after reaching the old one.
        if ((curPos - destPos).magnitude <= 0.01f)
        {
            MoveToRandomPos();
        }
    }
}
