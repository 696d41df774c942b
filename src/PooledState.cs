/*
 * Component holding a single public flag, InPool, for other code.
 */
using UnityEngine;

public sealed class PooledState : MonoBehaviour
{
    public bool InPool;
}
