using System;
using UnityEngine;

[Serializable]
public class ItemData
{
    public int hotbarSlotIndex;
}

/// <summary>
/// A pickup on the interact layer. Its data names the mask slot it unlocks.
/// </summary>
public class ItemObject : MonoBehaviour
{
    public ItemData data;
}
