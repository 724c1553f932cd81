/*
 * Base for a coroutine state machine: FSMMain repeatedly starts the coroutine named after
 * ObjState, and each state coroutine waits frame by frame until SetState raises IsNewState, then
 * the loop clears the flag and enters the new state.
 */
using UnityEngine;
using System.Collections;

public class FSMBase : MonoBehaviour
{
	public Animator Ani;

	public ObjectState ObjState;

	public bool IsNewState = false;
	protected virtual void Awake()
	{
		Ani = GetComponentInChildren<Animator>();
	}

	protected virtual void OnEnable()
	{
		ObjState = ObjectState.Idle;
	}
	public void SetState(ObjectState newState)
	{
		IsNewState = true;
		ObjState = newState;

		if (Ani!=null)
		{
			// Restarts the animator state named like the enum value from time zero on layer 0.
			Ani.Play(newState.ToString(), 0, 0);
		}
	}

	//statemachine
	IEnumerator FSMMain()
	{
		while(true)
		{
			IsNewState = false;
			// Starting a coroutine by string only works if a method is named exactly like the enum
			// value.
			yield return StartCoroutine(ObjState.ToString());
		}
	}

	protected virtual IEnumerator Idle()
	{
		do
		{
			yield return null;
		}
		while (!IsNewState);
	}
	protected virtual IEnumerator Walk()
	{
		do
		{
			yield return null;
		}
		while (!IsNewState);
	}

	protected virtual IEnumerator Attack()
	{
		do
		{
			yield return null;
		}
		while (!IsNewState);
	}

	protected virtual IEnumerator Skill()
	{
		do
		{
			yield return null;
		}
		while (!IsNewState);
	}

	protected virtual IEnumerator Damage()
	{
		do
		{
			yield return null;
		}
		while (!IsNewState);
	}

	protected virtual IEnumerator Die()
	{
		do
		{
			yield return null;
		}
		while (!IsNewState);
	}
}
