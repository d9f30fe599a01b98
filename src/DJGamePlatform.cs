/*
 * Declares the DJGamePlatform component, a MonoBehaviour with no members at all.
 */
using UnityEngine;

public class DJGamePlatform : MonoBehaviour {

}
