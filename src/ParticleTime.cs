/*
 * Whenever the time scale is not 1, manually advances the particle system each frame by half of
 * RealTime.deltaTime.
 */
using UnityEngine;

public class ParticleTime : MonoBehaviour
{
	private ParticleSystem m_ParticleSystem;

	private void Start()
	{
		m_ParticleSystem = GetComponent<ParticleSystem>();
	}

	private void Update()
	{
		if (Time.timeScale != 1)
			m_ParticleSystem.Simulate(RealTime.deltaTime / 2, true, false);
	}
}
