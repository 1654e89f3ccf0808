/*
 * Drives a four-slot mask hotbar. The key callbacks call ToggleSelect, which moves the selection,
 * updates the highlight objects, raises OnSelectionChanged and tells the PlayerController on the
 * same object which mask to wear, or -1 for none. UnlockMask sets this hotbar's own unlocked
 * array, copies the unlock into GameState so Start can restore it in later scenes, shows the slot
 * icon and opens the tutorial on a first unlock. Items placed with UnlockSlot go into a separate
 * slots array, which GetSlot reads.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class HotbarItem
{
    public string itemId;
    public Sprite icon;
    public GameObject prefab;
}

[Serializable]
public struct HotbarSlot
{
    public int index;
    public HotbarItem item;
    /// <summary>
    /// A slot counts as empty when it holds no item, even if its mask is unlocked.
    /// </summary>
    public bool IsEmpty => item == null;

    public HotbarSlot(int index, HotbarItem item)
    {
        this.index = index;
        this.item = item;
    }
}

public class HotbarUIController : MonoBehaviour
{
    [Header("Slots (0~3) 순서대로 넣기")]
    [SerializeField] private Image[] slotIcons;
    [SerializeField] private GameObject[] SelectedUI;
    [SerializeField]
    private Sprite[] defaultSlotIcons;

    [SerializeField] private MaskTutorialUI tutorialUI;


    /// <summary>
    /// Holds the item for each slot. Only UnlockSlot fills it, and it is separate from the unlocked
    /// flags.
    /// </summary>
    private readonly HotbarItem[] slots = new HotbarItem[4];
    private PlayerController player;

    /// <summary>
    /// Masks unlocked in the current scene. GameState keeps the copy that outlives the scene.
    /// </summary>
    private readonly bool[] unlocked = new bool[4];

    /// <summary>
    /// Null means that no slot is selected.
    /// </summary>
    public int? SelectedIndex { get; private set; } = null;
    public event Action<int?, HotbarSlot?> OnSelectionChanged;

    public bool IsUnlocked(int index) => index >= 0 && index < unlocked.Length && unlocked[index];


    void Start()
    {
        // Deselect runs before player is fetched, and that works because it only touches the
        // highlight UI and the event.
        Deselect();
        player = GetComponent<PlayerController>();

        for (int i = 0; i < slotIcons.Length; i++)
        {
            if (defaultSlotIcons != null && i < defaultSlotIcons.Length && defaultSlotIcons[i] != null)
            {
                slotIcons[i].sprite = defaultSlotIcons[i];
            }

            // Every icon starts hidden, and only UnlockMask or UnlockSlot turns it on.
            slotIcons[i].enabled = false;
        }
        UpdateSelectedUI();

        // Masks saved in GameState are unlocked again in each scene, with no tutorial: it belongs
        // to their first unlock.
        if (GameState.I != null)
        {
            for (int i = 0; i < unlocked.Length; i++)
            {
                if (GameState.I.maskUnlocked[i])
                    UnlockMask(i, showTutorial: false);
            }
        }
    }


    public void UnlockMask(int index, bool showTutorial = true)
    {
        if (index < 0 || index >= unlocked.Length) return;

        // wasUnlocked lets a repeat unlock, such as a second pickup, skip the tutorial. GameState
        // saves the mask for the next stages.
        bool wasUnlocked = unlocked[index];
        unlocked[index] = true;
        if (GameState.I != null)
            GameState.I.UnlockMask(index);

        if (slotIcons != null && index < slotIcons.Length && slotIcons[index] != null)
            slotIcons[index].enabled = true;

        if (!wasUnlocked && showTutorial && tutorialUI != null)
            tutorialUI.Show(index);
    }
    public bool UnlockSlot(int index, HotbarItem item = null)
    {
        if (index < 0 || index >= slots.Length) return false;

        slots[index] = item;
        slotIcons[index].enabled = true;
        return true;
    }

    public HotbarSlot GetSlot(int index)
    {
        // Out-of-range indexes are clamped, not rejected, so GetSlot(-1) returns slot 0 and
        // GetSlot(9) returns slot 3.
        index = Mathf.Clamp(index, 0, slots.Length - 1);
        return new HotbarSlot(index, slots[index]);
    }

    public void ToggleSelect(int index)
    {
        if (index < 0 || index >= slots.Length)
            return;

        // Masks can only be switched on the ground, and a press in the air does nothing.
        if (!player.isGrounded) return;


        // Pressing the selected slot again clears the selection and takes the mask off.
        if (SelectedIndex.HasValue && SelectedIndex.Value == index)
        {
            Deselect();
            player.ToggleMask(-1);
            return;
        }

        // A locked slot can still be selected: the highlight moves, but the player gets -1 and
        // wears no mask.
        Select(index);

        if(unlocked[index])
        {
            player.ToggleMask(index);
        }
        else
        {
            player.ToggleMask(-1);
        }
    }

    public void Select(int index)
    {
        SelectedIndex = index;
        UpdateSelectedUI();
        // Listeners receive the index and a copy of the slot struct.
        OnSelectionChanged?.Invoke(SelectedIndex, GetSlot(index));
    }
    public void Deselect()
    {
        SelectedIndex = null;
        UpdateSelectedUI();
        OnSelectionChanged?.Invoke(null, null);
    }

    private void RefreshAllUI()
    {
        for (int i = 0; i < slots.Length; i++)
            RefreshSlotUI(i);
        UpdateSelectedUI();
    }

    private void RefreshSlotUI(int index)
    {
        if (slotIcons == null || index >= slotIcons.Length) return;

        // Here an icon shows only when the slot holds an item, unlike UnlockMask, which shows it
        // whether or not there is an item.
        slotIcons[index].enabled = slots[index] != null;
    }

    private void UpdateSelectedUI()
    {
        if (SelectedUI == null) return;
        for (int i = 0; i < SelectedUI.Length; i++)
        {
            if (SelectedUI[i] == null) continue;
            // At most one highlight is active, and none is active while SelectedIndex is null.
            bool isSel = SelectedIndex.HasValue && i == SelectedIndex.Value;
            SelectedUI[i].SetActive(isSel);
        }


    }
    // 키(입력 액션에서 "Hotbar1" 같은 이름으로 바인딩)
    public void OnHotbar1() => ToggleSelect(0);
    public void OnHotbar2() => ToggleSelect(1);
    public void OnHotbar3() => ToggleSelect(2);
    public void OnHotbar4() => ToggleSelect(3);
}
