using UnityEngine;

/// <summary>
/// The AI_Traffic spawner on bike paths, which are never highways and start with headlights off.
/// </summary>
public class AI_BikeTraffic : AI_Traffic
{
	public void Go (MainGameplay m_main, GameObject m_waypointContainer, GameObject m_truck, float minDist, float maxDist, bool closed, int mcars)
	{
		Go (m_main, m_waypointContainer, m_truck, minDist, maxDist, closed, false, mcars, false, false);
	}
}
