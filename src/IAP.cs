using UnityEngine;
using PayPlatInfo;
using Logic.Communicate;

public class IAP : MonoBehaviour
{
}
