/*
 * Shifts a position by random amounts on X and Z, each with a random sign, leaving Y unchanged.
 */
using UnityEngine;

public class Randomizer
{
	public static Vector3 RandomizeLocation(Vector3 location, float distanceVariance)
	{
		Vector3 newLocation = location;
		float randDistX = Random.Range(0, distanceVariance);
		float randDistZ = Random.Range(0, distanceVariance);
		
		newLocation.x += randDistX * GetRandomPosNeg();
		newLocation.z += randDistZ * GetRandomPosNeg();
		
		return newLocation;
	}
	
	public static int GetRandomPosNeg()
	{
		int[] posNeg = new int[] { -1, 1 };
		
		// The integer overload excludes the maximum, so this yields 0 or 1.
		int randPosNeg = Random.Range(0, 2);
		return posNeg[randPosNeg];
	}
}
