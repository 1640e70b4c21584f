/*
 * Holds lifetime stats: rank, levels completed, cars cleared and accidents caused. LoadData reads
 * them from PlayerPrefs, using 0 when a key is missing, and Logo calls it once at start. Each
 * setter then stores the new value in memory and writes it straight back under the same key, so
 * the increments in InGameController are saved at once.
 */
using UnityEngine;

public static class ScoringSystem
{
	static int m_iRank = 0;
	static int m_iTotalLevelsCompleted = 0;
	static int m_iTotalCarClear = 0;
	static int m_iTotalAccidentCaused = 0;

	public static void LoadData()
	{
		m_iRank = PlayerPrefs.GetInt("Rank", 0);
		m_iTotalLevelsCompleted = PlayerPrefs.GetInt("TotalLevelCompleted", 0);
		m_iTotalCarClear = PlayerPrefs.GetInt("TotalCarClear", 0);
		m_iTotalAccidentCaused = PlayerPrefs.GetInt("TotalAccidentCaused", 0);
	}

	public static int Rank
	{
		get{return m_iRank;}
		set 
		{
			m_iRank = value;
			PlayerPrefs.SetInt("Rank", m_iRank);
		}
	}
	
	public static int TotalLevelCompleted
	{
		get{return m_iTotalLevelsCompleted;}
		set 
		{
			m_iTotalLevelsCompleted = value;
			PlayerPrefs.SetInt("TotalLevelCompleted", m_iTotalLevelsCompleted);
		}
	}
	
	public static int TotalCarClear
	{
		get{return m_iTotalCarClear;}
		set 
		{
			m_iTotalCarClear = value;
			PlayerPrefs.SetInt("TotalCarClear", m_iTotalCarClear);
		}
	}

	public static int TotalAccidentCaused
	{
			get{return m_iTotalAccidentCaused;}
			set 
		{
			m_iTotalAccidentCaused = value;
			PlayerPrefs.SetInt("TotalAccidentCaused", m_iTotalAccidentCaused);
		}
	}
}
