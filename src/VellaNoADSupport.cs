/*
 * Declares the VellaNoADSupport component, a MonoBehaviour with no members at all.
 */
using UnityEngine;

public class VellaNoADSupport : MonoBehaviour
{
}
