/*
 * Moves the object to the inspector-set defaultPos on start.
 */
using UnityEngine;

public class DefaultPos_PrepareGift : MonoBehaviour {

	public Vector2 defaultPos;
	void Start () {
        transform.position = defaultPos;
	}

}
