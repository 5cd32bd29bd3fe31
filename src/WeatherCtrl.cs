/*
 * Winds a particle effect down. WeatherStart sets a starting emission and a step rate, and a
 * coroutine lowers rateOverTime by one at each step until the next step would fall below one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WeatherCtrl : MonoBehaviour
{
	public ParticleSystem m_particle;
	public ParticleSystem.MainModule m_pMain;
	public ParticleSystem.EmissionModule m_pEmission;

	public int m_emission;

	public int pat = 10;
	public int MaxEmission = 10;
	public float m_emissionRate = 1f;
	private void Awake()
	{
		// The modules are fetched once, and setting rateOverTime on a module writes through to its
		// particle system.
		m_particle = GetComponent<ParticleSystem>();
		m_pMain = m_particle.main;
		m_pEmission = m_particle.emission;
	}

	public void WeatherStart(object[] emi)
	{
		MaxEmission = (int)emi[0];
		m_emission = (int)emi[0];
		// Both elements must be boxed ints, or the casts throw.
		m_emissionRate = (int)emi[0] / (float)(int)emi[1];
		StartCoroutine(WeatherOn());
	}
	IEnumerator WeatherOn()
    {
		float t = 0;
		while (true)
		{
			// With emi {10, 20} the rate is 0.5, so t reaches 1 every 2 s and ten steps take about
			// 20 s.
			t += Time.deltaTime * m_emissionRate;
			if(t >= 1f)
            {
				t = 0;
				m_emission--;
				if (m_emission < 1)
					break;
			}
			m_pEmission.rateOverTime = m_emission;
			yield return null;
		}
	}
}
