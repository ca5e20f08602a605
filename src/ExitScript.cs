/*
 * Empty component; the shop's Back method only switches its enabled flag on.
 */
using UnityEngine;

public class ExitScript : MonoBehaviour
{
}
