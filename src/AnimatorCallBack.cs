using UnityEngine;

/// <summary>
/// Sits beside the Animator of a unit's model. The model's animations call these methods by name
/// at the frame of the event, with the DBEffect index to play, and each raises the ObjectState of
/// its name for the unit's FSMObject: to the effect test scene while it is open, else to the battle.
/// </summary>
public class AnimatorCallBack : MonoBehaviour
{
	public void Hit(int index)
	{
		Raise(ObjectState.Hit, index);
	}

	public void HitShadow(int index)
	{
		Raise(ObjectState.HitShadow, index);
	}

	public void Etc(int index)
	{
		Raise(ObjectState.Etc, index);
	}

	public void Attack(int index)
	{
		Raise(ObjectState.Attack, index);
	}

	public void Skill(int index)
	{
		Raise(ObjectState.Skill, index);
	}

	public void Ground(int index)
	{
		Raise(ObjectState.Ground, index);
	}

	public void Projection(int index)
	{
		Raise(ObjectState.Projection, index);
	}

	public void Arrow(int index)
	{
		Raise(ObjectState.Arrow, index);
	}

	public void AttackEnd()
	{
		Raise(ObjectState.AttackEnd, 0);
	}

	public void SkillEnd()
	{
		Raise(ObjectState.SkillEnd, 0);
	}

	public void Die()
	{
		Raise(ObjectState.Die, 0);
	}

	/// <summary>
	/// The battle also gets the unit's own state, which tells a skill from a normal attack.
	/// </summary>
	void Raise(ObjectState state, int index)
	{
		FSMObject fsm = GetComponentInParent<FSMObject>();
		if( EffectTestScene.Instance != null )
		{
			EffectTestScene.Instance.UpdateAction(state, fsm, index);
		}
		else
		{
			UnitySingleTon<BattleMgr>.Instance.UpdateAction(state, fsm, index, fsm.ObjState);
		}
	}
}
