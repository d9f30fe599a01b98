/*
 * Declares a MonoBehaviour whose only member is an empty parameterless constructor.
 */
using UnityEngine;

public class VellaNo:MonoBehaviour{
	public VellaNo()
	{
	}
}
