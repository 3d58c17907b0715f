using UnityEngine;

/// <summary>
/// The experience a summon (hero medal) needs to pass a level: BASE + NORM * level ^ QUOT, the same
/// curve as the other level-up factors.
/// </summary>
public static class HeroMedalLvUpFactorData
{
	const double EXP_BASE = 100.0;
	const double EXP_NORM = 50.0;
	const double EXP_QUOT = 1.5;

	public static double GetSummonMaxExp(int nLevel)
	{
		return System.Math.Floor(EXP_BASE + EXP_NORM * System.Math.Pow(Mathf.Max(nLevel, 1), EXP_QUOT));
	}
}
