/*
 * Switches an animal between animation states and matches its path-following speed to each one.
 * Each public action passes a state name to AnimationActive, which sets that Animator bool on and
 * every other listed bool off, and most actions also set a splineMove speed. Two seconds later a
 * delayed check turns the bool off again if StopCurrentAnimation was called in the meantime.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using SWS;

[RequireComponent(typeof(splineMove), typeof(Animator))]
public class AnimalsAnimator_SWS : MonoBehaviour {
	Animator anim;

	public string[] animationStates = {"Idle", "Walk", "Run", "Attack", "Jump", "Bite", "NearCage"};
	bool isAnimating = true;
	// Use this for initialization
	void Start () {
		// Every action reads anim, so Start must have run before any of them is called.
		anim = GetComponent<Animator>();
	}

	public void Captured () {
		AnimationActive(anim, "Idle");
		anim.gameObject.GetComponent<SWS.splineMove>().ChangeSpeed(0);
		// The animal is stopped first, then its splineMove component is removed, which ends path
		// following.
		Destroy(anim.gameObject.GetComponent<splineMove>());
	}

	public void Idle () {
		AnimationActive(anim, "Idle");
		anim.gameObject.GetComponent<SWS.splineMove>().ChangeSpeed(0);
	}

	public void Walk () {
		AnimationActive(anim, "Walk"); 
		anim.gameObject.GetComponent<splineMove>().ChangeSpeed(1.5f);
	}

	public void Run () {
		AnimationActive(anim, "Run");
		anim.gameObject.GetComponent<SWS.splineMove>().ChangeSpeed(3f);
	}

	public void Attack () {
		AnimationActive(anim, "Attack");
		anim.gameObject.GetComponent<SWS.splineMove>().ChangeSpeed(3f);		
	}

	public void Jump () {
		AnimationActive(anim, "Jump");
	}

	public void Bite () {
		AnimationActive(anim, "Bite");
		anim.gameObject.GetComponent<SWS.splineMove>().ChangeSpeed(0f);
	}

	public void NearCage () {
		AnimationActive(anim, "NearCage");
	}

	public void Swim () {
		AnimationActive(anim, "Swim");
	}

	public void StopCurrentAnimation() {
		isAnimating = false;
	}

	bool CheckAnimation () {
		if(isAnimating) return true;
		return false;
	}
	/// <summary>
	/// A name missing from animationStates gets no bool set on, yet every listed bool is still set
	/// off.
	/// </summary>
	void AnimationActive (Animator animator, string stateToActive) {
		isAnimating = true;
		foreach (string state in animationStates)
		{
			if(state == stateToActive){
				animator.SetBool(state, true);
				print("Start " + state);
			}
			else {
				animator.SetBool(state, false);
			}
		}
		// The flag is read only when the callback runs, so any new state change within the two
		// seconds sets it back to true and leaves the bool on.
		DelayedCall(() => {
			if(!CheckAnimation()) {
				animator.SetBool(stateToActive, false);
			}
		}, 2);
	}

		void AnimationDeActive (Animator animator, string stateToActive) {
		animator.SetBool(stateToActive, false);
	}

	/// <summary>
	/// A time of zero or less runs the action at once instead of starting a coroutine.
	/// </summary>
	void DelayedCall(UnityAction a, float time = 0) {
        if(time > 0)
            StartCoroutine(DelayedExec(a, time));
        else a();
    }

    IEnumerator DelayedExec(UnityAction action, float time) {
        yield return new WaitForSeconds(time);
        action();
    }
}
