/*
 * Shows a mask explanation panel and pauses the game. Show fills in the icon, title and body for a
 * slot index, locks player input and sets Time.timeScale to 0. Hide unlocks input, sets the
 * timescale back to 1 and closes the panel. Show never closes the panel itself, so the game stays
 * paused until Hide is called.
 */
using UnityEngine;
using TMPro;
using System;
using UnityEngine.UI;

public class MaskTutorialUI : MonoBehaviour
{
    [Header("UI 참조")]
    [SerializeField] private GameObject panel;      // 설명 패널 전체(비활성 상태로 시작)
    [SerializeField] private Image iconImage;       // 아이템/마스크 썸네일
    [SerializeField] private TMP_Text titleText;    // 이름
    [SerializeField] private TMP_Text bodyText;     // 설명문
    public Sprite[] maskIcons;
    [SerializeField] private PlayerController player;




    public void Show(int slotIndex)
    {
        Debug.Log("설명서 활성화");
        panel.SetActive(true);
        if (player != null)
            player.LockInput();

        // An index with no matching icon keeps the previous sprite, while the title and body fall
        // back to their default cases.
        if (maskIcons != null && slotIndex >= 0 && slotIndex < maskIcons.Length)
            iconImage.sprite = maskIcons[slotIndex];

        titleText.text = GetTitle(slotIndex);
        bodyText.text = GetBody(slotIndex);

        Time.timeScale = 0;
    }

    public void Hide()
    {
        if (player != null)
            player.UnlockInput();

        Time.timeScale = 1;
        panel.SetActive(false);
    }

    private string GetTitle(int i)
    {
        switch (i)
        {
            case 0: return "NightVision Mask";
            case 1: return "Small Mask";
            case 2: return "Double Jump Mask";
            case 3: return "Power Mask";
            default: return "Mask";
        }
    }

    private string GetBody(int i)
    {
        switch (i)
        {
            case 0: return "Allows you to see spectral attacks";
            case 1: return "Shrinks \n You can pass through narrow spaces";
            case 2: return "Allows you to jump one more time while in the air";
            case 3: return "Grants powerful attacks. \nYou can counter special attacks";
            default: return "설명서";
        }
    }


}
