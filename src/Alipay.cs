/*
 * Declares the Alipay component, a MonoBehaviour that defines no fields or methods.
 */
using UnityEngine;
using PayPlatInfo;

public class Alipay : MonoBehaviour
{
}
