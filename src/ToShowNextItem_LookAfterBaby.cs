/*
 * Listens for completed clips on its own object's armature and advances the formula stage by clip
 * name. Stp2 reveals the remaining items. Powdered_milk, Stp3 and Cover_the_lid put the scoop back
 * into wait at its next position. Stp4 clears the items and enables the bottle shake. Update polls
 * the manager's canLid flag and starts Stp4 when it is set.
 */
using DragonBones;
using UnityEngine;

public class ToShowNextItem_LookAfterBaby : MonoBehaviour
{
	public GameObject scoop;

	// Use this for initialization
	void Start ()
	{
		gameObject.GetComponent<UnityArmatureComponent> ().AddEventListener (EventObject.COMPLETE, ShowNextItem);
	}
	
	void ShowNextItem (string type, EventObject eventObj)
	{

		switch (type) {
		case EventObject.COMPLETE:
			switch (eventObj.animationState.name) {

			case "Stp2":
				//显示
				Manager_LookAfterBaby.Instance ().ShowOther ();
				break;

			case "Powdered_milk":
				//显示勺子
				if (scoop.GetComponent<Item_LookAfterBaby> ().stepScoop == 2) {
					scoop.SetActive (true);
					scoop.transform.position = scoop.GetComponent<Item_LookAfterBaby> ().targetPos1;
					scoop.transform.GetChild (0).gameObject.SetActive (true);
					Manager_LookAfterBaby.Instance ().scoop.
					GetComponent<Item_LookAfterBaby> ().state = State.wait;
					Singleton<Tips_Touch>.Instance.ShowClick (scoop.transform.position + Vector3.up);

				}
				break;
			case "Stp3":
				// Stp3 completes after both bottle drops, but only the first, leaving stepScoop at
				// 3, returns the scoop to wait.
				if (scoop.GetComponent<Item_LookAfterBaby> ().stepScoop == 3) {
					scoop.SetActive (true);
					scoop.transform.position = scoop.GetComponent<Item_LookAfterBaby> ().targetPos2;
					scoop.transform.GetChild (0).gameObject.SetActive (false);
					scoop.
					GetComponent<Item_LookAfterBaby> ().state = State.wait;
				}
				break;
			case "Cover_the_lid":

				scoop.SetActive (true);
				scoop.transform.position = scoop.GetComponent<Item_LookAfterBaby> ().targetPos2;
				scoop.transform.GetChild (0).gameObject.SetActive (true);
				scoop.
				GetComponent<Item_LookAfterBaby> ().state = State.wait;
				// Destroys this listener's own object once the lid clip ends, so its later clips
				// are no longer handled.
				Destroy (gameObject);
				Singleton<Tips_Touch>.Instance.ShowClick (scoop.transform.position + Vector3.up);
				break;
			case "Stp4":
				//销毁所有游戏物体，可以摇晃摇篮
				for (int i = 1; i < Manager_LookAfterBaby.Instance ().fillPowerItems.Length; i++) {
					Destroy (Manager_LookAfterBaby.Instance ().fillPowerItems [i]);
				}
				Destroy (Manager_LookAfterBaby.Instance ().scoop);
				Manager_LookAfterBaby.Instance ().canShake = true;
				Singleton<Tips_Touch>.Instance.ShowClick (transform.position + Vector3.up);
				break;
			default:
				break;
			}

			break;
		default:
			break;

		}

	}


	void Update ()
	{
		if (Manager_LookAfterBaby.Instance ().canLid) {
			Singleton<Tips_Touch>.Instance.Close();
			gameObject.
				GetComponent<UnityArmatureComponent> ().animation.Play ("Stp4", 1);
			Manager_LookAfterBaby.Instance ().boyAnim.animation.Play("Happy",1);
			// Cleared at once, so each time the flag is set Stp4 and Happy start only once.
			Manager_LookAfterBaby.Instance ().canLid = false;
		}
	}
}
