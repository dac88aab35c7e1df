using UnityEngine;

/// <summary>
/// The game's random numbers, drawn from the engine's generator. An upper bound is always left
/// out, so an int draw can index an array of that length.
/// </summary>
public static class Rnd
{
	// [0, 1): a whole number of 2^-24 steps, so 1 itself never comes.
	static float Unit () {
		return Random.Range(0, 16777216) / 16777216f;
	}

	public static float R (float max) {
		return R(0f, max);
	}

	public static float R (float min, float max) {
		return min + (max - min) * Unit();
	}

	public static int R (int max) {
		return R(0, max);
	}

	public static int R (int min, int max) {
		return max > min ? Random.Range(min, max) : min;
	}

	/// <summary>
	/// Shuffles the array in place (every order equally likely) and gives it back.
	/// </summary>
	public static int[] Shuffle (int[] a) {
		for (int i = a.Length - 1; i > 0; i--) {
			int j = R(i + 1);
			int t = a[i];
			a[i] = a[j];
			a[j] = t;
		}
		return a;
	}
}
