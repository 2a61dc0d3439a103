/*
 * Declares a component type with no members, so attaching it runs nothing.
 */
using UnityEngine;

public class BuyUpgradeNetwork : MonoBehaviour
{
}
