/*
 * One second after appearing, stops the manager's scoop animation and sends the scoop back through
 * moveToLastPos. It also hides the scoop's first child and sets canLid when stepScoop equals 5.
 * Finally, it destroys its own GameObject.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DestoryItself_LookAfterBaby : MonoBehaviour {

	void Start () {
        StartCoroutine(deleteItself());
	}

    IEnumerator deleteItself()
    {
        yield return new WaitForSeconds(1);
        Manager_LookAfterBaby.Instance().scoop.GetComponent<Animator>().SetBool("isPlay", false);
        Manager_LookAfterBaby.Instance().scoop.GetComponent<Item_LookAfterBaby>().state = State.moveToLastPos;
        Manager_LookAfterBaby.Instance().scoop.transform.GetChild(0).gameObject.SetActive(false);
        if (Manager_LookAfterBaby.Instance().scoop.GetComponent<Item_LookAfterBaby>().stepScoop == 5)
        {
            Manager_LookAfterBaby.Instance().canLid = true;
        }
        Destroy(this.gameObject);
    }

}
