/*
 * Unlocks this stage's listed masks on the hotbar without tutorials. It waits one frame so that
 * the hotbar's Start, which hides the icons and restores saved masks, runs first.
 */
using System.Collections;
using UnityEngine;

public class StageBootstrap : MonoBehaviour
{
    [Header("이 스테이지에 들어오면 기본으로 해금될 마스크들")]

    [SerializeField] private HotbarUIController hotbar;
    [SerializeField] private int[] defaultUnlockedMasks;
    IEnumerator Start()
    {
        if (hotbar == null)
        {
            yield break;
        }

        yield return null;

        foreach (var m in defaultUnlockedMasks)
        {
            hotbar.UnlockMask(m, false);
        }
    }
}
