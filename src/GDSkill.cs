/*
 * Declares an empty component with no fields or behaviour of its own.
 */
using UnityEngine;
using Logic;

public class GDSkill : MonoBehaviour {
}
