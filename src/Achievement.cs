/*
 * Serializable data pairing an achievement type with its goal values.
 */
using UnityEngine;

[System.Serializable]
public class Achievement {

	public AchievementType id;
	public int[] goals;
}
