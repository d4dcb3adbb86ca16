/*
 * Plays the "Intro" clip and waits frame by frame until its normalized time passes 1, one full
 * play. It then opens the root menu route "/".
 */
using UnityEngine;
using System.Collections;
using Obdalio.Modules.Scene;

public class SplashAnimationBehaviour : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
        StartCoroutine(Main_());
	}

    IEnumerator Main_() {
        animation.Play("Intro");

        while(animation["Intro"].normalizedTime <= 1f) {
            yield return new WaitForEndOfFrame();
        }

        Obdalio.App.Instance.Menu.Execute("/");
    }
}
