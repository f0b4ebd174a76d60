public static class RandomFloatRange
{
	// A float in [min, max) from the given generator.
	public static float Next(System.Random random, float min, float max)
	{
		return min + (float)random.NextDouble() * (max - min);
	}
}
