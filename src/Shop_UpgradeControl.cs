/*
 * A component type with no members, so the frame loop calls nothing.
 */
using UnityEngine;

public class Shop_UpgradeControl : MonoBehaviour
{
}
