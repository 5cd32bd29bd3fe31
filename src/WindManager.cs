/*
 * Produces the game's wind value. wind swings m_wind between randomly chosen limits, adds a small
 * jitter on each call, and adds three item offsets that wind_item pushes out or relaxes. windPow
 * rolls a step size and ramps m_Power and m_changeTime, and ResetWind clears the value and the
 * range.
 */
using UnityEngine;

public class WindManager : MonoBehaviour
{
	public float m_showTimeMin;
	public float m_wind;
	public float m_windPow = 0.04f;
	public float m_Power = 1;
	public float m_changeTime = 2;
	public float m_r;
	public float m_showTimeMax = 10;
	public float realtimewind;

	public bool m_isRight = true;
	public float m_Min = -8;
	public float m_Max = 8;
	public float m_rightMax = -1;
	public float m_leftMax = 1;
	public float[] m_winditem = new float[3];
	public float m_speed = 2f;

	/// <summary>
	/// Picks one of five base steps, 0.04 to 0.06, times the current m_Power. PowerUp runs
	/// afterwards, so a new power only affects the next roll; reSet puts power back to 3 and change
	/// time back to 2.
	/// </summary>
	public void windPow(bool reSet = false)
	{
		int a = Random.Range(0, 5);
		switch (a)
		{
			case 0:
				m_windPow = 0.04f * m_Power;
				break;
			case 1:
				m_windPow = 0.045f * m_Power;
				break;
			case 2:
				m_windPow = 0.05f * m_Power;
				break;
			case 3:
				m_windPow = 0.055f * m_Power;
				break;
			case 4:
				m_windPow = 0.06f * m_Power;
				break;
		}
		PowerUp(reSet);
		changeTime(reSet);
	}

	public void PowerUp(bool reSet = false)
	{
		if(reSet.Equals(true))
        {
			m_Power = 3;
        }
		else
		{
			if (m_Power < 5)
			{
				// From the reset value of 3, about 40 calls bring power to 5.
				m_Power += 0.05f;
			}
		}
	}

	public void changeTime(bool reSet = false)
	{
		if(reSet.Equals(true))
        {
			m_changeTime = 2f;
        }
		else
		{
			if (m_changeTime > 1)
			{
				m_changeTime -= 0.05f;
			}
		}
	}

	/// <summary>
	/// While m_isRight is true, m_wind falls until it passes m_rightMax, then flips and picks a new
	/// upper limit between that limit and m_Max; the other phase mirrors this. Each flip adds 0.01
	/// to m_speed and widens the range by 0.01, up to ±10.
	/// </summary>
	public float wind(float power)
	{
		int r = Random.Range(-100, 100);
		// r runs from -100 to 99, so the jitter is -0.15 to 0.1485 per call, added after the limit
		// check.
		m_r = r * 0.0015f;

		if (m_isRight.Equals(true))
		{
			m_wind -= Time.deltaTime * m_speed * power * m_windPow;
			if (m_wind < m_rightMax)
			{
				m_isRight = false;
				m_leftMax = Random.Range(m_rightMax, m_Max);
				m_speed += 0.01f;
				m_Max += 0.01f;
				if(m_Max >= 10)
                {
					m_Max = 10;
                }
			}
		}
		else
		{
			m_wind += Time.deltaTime * m_speed * power * m_windPow;
			if (m_wind > m_leftMax)
			{
				m_isRight = true;
				m_rightMax = Random.Range(m_Min, m_leftMax);
				m_speed += 0.01f;
				m_Min -= 0.01f;
				if(m_Min <= -10)
                {
					m_Min = -10;
                }
			}
		}
		m_wind += m_r;

		return m_wind + m_winditem[0] + m_winditem[1] + m_winditem[2];
	}

	public void wind_item(int index, bool right, bool on)
	{
		if(right.Equals(true))
        {
			if(on.Equals(true))
            {
				// The step factor (index+2)*2 is 4, 6 and 8 for items 0, 1 and 2. Switching an
				// item off relaxes its offset back toward zero and clamps it there.
				m_winditem[index] += Time.deltaTime * m_speed * m_windPow * (index + 2) * 2;
            }
			else
			{
				m_winditem[index] -= Time.deltaTime * m_speed * m_windPow * (index + 2) * 2;
				if(m_winditem[index] < 0)
                {
					m_winditem[index] = 0;
				}
			}
		}
		else
        {
            if (on.Equals(true))
            {
                m_winditem[index] -= Time.deltaTime * m_speed * m_windPow * (index + 2) * 2;
            }
            else
            {
                m_winditem[index] += Time.deltaTime * m_speed * m_windPow * (index + 2) * 2;
                if (m_winditem[index] > 0)
                {
                    m_winditem[index] = 0;
                }
            }
        }
	}

	public void ResetWind()
    {
		// m_speed, m_Power, m_leftMax and m_rightMax keep their current values.
		m_wind = 0;
		for(int i = 0; i < m_winditem.Length; i++)
        {
			m_winditem[i] = 0;
		}

		m_Max = 8;
		m_Min = -8;
	}
}
