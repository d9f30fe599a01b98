/*
 * Holds one constant login address ending in a query separator, for callers to append parameters.
 */
using UnityEngine;

public class VellaNoWeb : MonoBehaviour {
	public const string VELLANO_URL = "http://games.portal.example/fblogin.do?";
}
