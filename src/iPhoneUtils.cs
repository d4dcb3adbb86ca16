/*
 * A component whose only method, nop, does nothing.
 */
using UnityEngine;

public class iPhoneUtils : MonoBehaviour {
	public void nop() {
	}
}
