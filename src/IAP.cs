/*
 * Declares the IAP component, a MonoBehaviour that defines no fields or methods.
 */
using UnityEngine;
using PayPlatInfo;
using static Logic.Communicate;

public class IAP : MonoBehaviour
{
}
