/*
 * A component type with no members of its own; adding it calls nothing.
 */
using UnityEngine;

public class MacAppleStore : MonoBehaviour
{
}
