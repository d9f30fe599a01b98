/*
 * Declares the SDKDOWNJOY_iphone class, which has no members at all.
 */
using UnityEngine;

public class SDKDOWNJOY_iphone
{

}
