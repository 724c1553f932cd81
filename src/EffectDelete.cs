/*
 * Destroys its GameObject once accumulated time passes DeleteTime, counting with
 * RealTime.deltaTime or the scaled Time.deltaTime depending on IsRealTime.
 */
using UnityEngine;

public class EffectDelete : MonoBehaviour
{
	float m_StartTime;
	public float DeleteTime;
	public ObjectTeam Team = ObjectTeam.None;
	public bool IsRealTime = true;

	private void Update()
	{
		if (IsRealTime)
		{
			m_StartTime += RealTime.deltaTime;
			if (m_StartTime > DeleteTime)
				Destroy(gameObject);
		}

		else
		{
			m_StartTime += Time.deltaTime;
			if (m_StartTime > DeleteTime)
				Destroy(gameObject);
		}
	}
}
