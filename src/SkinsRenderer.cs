/*
 * Declares an empty component with no fields or behavior of its own.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkinsRenderer : MonoBehaviour
{
}
