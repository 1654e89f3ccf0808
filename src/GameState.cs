/*
 * Tracks whether each of four masks is unlocked in a single GameState that survives scene loads.
 * Awake destroys any later copy, and UnlockMask returns true only when a call newly unlocks a
 * mask.
 */
using UnityEngine;

public class GameState : MonoBehaviour
{
    public static GameState I { get; private set; }

    private void Awake()
    {
        if (I != null) { Destroy(gameObject); return; }
        I = this;
        DontDestroyOnLoad(gameObject);
    }

    public bool[] maskUnlocked = new bool[4];

    public bool UnlockMask(int index)
    {
        if (index < 0 || index >= maskUnlocked.Length) return false;
        bool wasUnlocked = maskUnlocked[index];
        maskUnlocked[index] = true;
        return !wasUnlocked;
    }

    public void ResetAll()
    {
        for (int i = 0; i < maskUnlocked.Length; ++i)
            maskUnlocked[i] = false;
    }
}
