using UnityEngine;

/// <summary>
/// Height levels come from the platforms EnvironmentController holds: a transform is on the highest
/// level that has a platform at or below it, else on the ground.
/// </summary>
public static class DetermineHeightLevel
{
	public static HeightLevel CurrentHeight(Transform trans)
	{
		EnvironmentController environment = EnvironmentController.instance;

		if (AtOrBelow(environment.Level3Platforms, trans))
		{
			return HeightLevel.Level3;
		}
		if (AtOrBelow(environment.Level2Platforms, trans))
		{
			return HeightLevel.Level2;
		}
		if (AtOrBelow(environment.Level1Platforms, trans))
		{
			return HeightLevel.Level1;
		}
		return HeightLevel.Ground;
	}

	private static bool AtOrBelow(GameObject[] platforms, Transform trans)
	{
		for (int i = 0; i < platforms.Length; i++)
		{
			if (platforms[i].transform.position.y <= trans.position.y)
			{
				return true;
			}
		}
		return false;
	}
}
