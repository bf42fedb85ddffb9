// Stands in for RandomFromDistribution: normally distributed random numbers within a range, drawn from UnityEngine.Random.
using UnityEngine;

public static class RandomFromDistribution
{
	// How sure one is that a value falls inside the range: the half-range spans this many standard deviations.
	public enum ConfidenceLevel_e
	{
		AtBestGuess = 1
	}

	// A normal draw centred in [min, max] (Box-Muller on two UnityEngine.Random values), clamped to the range.
	public static float RandomRangeNormalDistribution(float min, float max, ConfidenceLevel_e confidenceLevel)
	{
		float mean = (min + max) / 2f;
		float sigma = (max - mean) / (int)confidenceLevel;
		float u1 = 1f - Random.value;
		float u2 = Random.value;
		if (u1 <= 0f) u1 = float.Epsilon;
		float standardNormal = Mathf.Sqrt(-2f * Mathf.Log(u1)) * Mathf.Sin(2f * Mathf.PI * u2);
		return Mathf.Clamp(mean + standardNormal * sigma, min, max);
	}
}
