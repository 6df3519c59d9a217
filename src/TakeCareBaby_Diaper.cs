/*
 * Draggable diaper. When it is released on its hit target, it snaps there, freezes its armature at
 * the start of OpenStep1_Flish and disables that target's collider. It then posts Setup_Diaper and
 * destroys itself.
 */
using UnityEngine;
using DragonBones;

public class TakeCareBaby_Diaper : Common_Item
{
    public UnityArmatureComponent bone;

    // Use this for initialization
    void Start()
    {
        originPos = transform.position;
        state = State.idle;

        Singleton<Tips_Touch>.Instance.ShowClick(transform.position + Vector3.up);
    }

    public override void TouchUpOnHit()
    {
        base.TouchUpOnHit();
        transform.position = objHit.transform.position;
        bone.animation.GotoAndStopByProgress("OpenStep1_Flish", 0);
        state = State.wait;
        Singleton<AudioManager>.Instance.PlayEffect("摆1");
        // Disabling the collider keeps the spot from registering further hits.
        objHit.GetComponent<Collider2D>().enabled = false;

        //广播
        MyNotificationCenter.GetInstance().PostNotification(new NotifyEvent("Setup_Diaper", this.gameObject));
        DestroyObject(this.gameObject);
    }
}
