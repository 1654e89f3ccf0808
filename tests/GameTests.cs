/*
 * xUnit tests drive the game through Stages.Start and Stages.Play, one line per frame as at the
 * console, and check the objects Stages keeps; the first test builds two GameState objects by hand
 * instead. Every test opens with Host.Reset or Stages.Start, which resets the host, so nothing
 * carries over from an earlier test.
 */
using UnityEngine;
using Xunit;

// The engine's state is static, so every test stays in this one class and runs in turn.
public class GameTests
{
    [Fact]
    public void GameStateKeepsTheFirstInstanceAndUnlocksEachMaskOnce()
    {
        Host.Reset();
        var state = new GameObject().AddComponent<GameState>();
        var copy = new GameObject().AddComponent<GameState>();
        Host.Frame();
        Assert.Same(state, GameState.I);
        // This uses Unity-style equality, where a destroyed object equals null though the
        // reference is still set, so Assert.Null would not do here.
        Assert.True(copy == null);
        Assert.True(state.UnlockMask(1));
        Assert.False(state.UnlockMask(1));
        // Slots outside 0 to 3 are refused.
        Assert.False(state.UnlockMask(-1));
        Assert.False(state.UnlockMask(4));
        state.ResetAll();
        Assert.DoesNotContain(true, state.maskUnlocked);
    }

    static void Play(params string[] lines)
    {
        foreach (var line in lines)
            Stages.Play(line);
    }

    [Fact]
    public void PickupShowsPromptInRangeAndInteractUnlocksItsMask()
    {
        Stages.Start("Stage1");
        Play("move 3 0.5");
        Assert.True(Stages.Prompt.activeSelf);
        Play("move 0 0.5");
        Assert.False(Stages.Prompt.activeSelf);
        Play("move 3 0.5");
        // Taken before Interact so the test can then check that this very pickup was destroyed.
        var pickup = Stages.Player.GetComponent<PlayerInteraction>().col;
        Play("Interact");
        Assert.True(Stages.Icons[0].enabled);
        Assert.True(Stages.Panel.activeSelf);
        Assert.Equal("NightVision Mask", Stages.Title.text);
        Assert.True(pickup == null);
    }

    [Fact]
    public void TutorialPausesTimeAndKeysUntilClosed()
    {
        Stages.Start("Stage1");
        // The Interact at x 6 comes while the first tutorial is open, so the test expects it and
        // Hotbar1 to be ignored; only after close does Interact pick up slot 1.
        Play("move 3 0.5", "Interact", "Hotbar1", "move 6 0.5", "Interact");
        Assert.Equal(0, Time.timeScale);
        Assert.Null(Stages.Hotbar.SelectedIndex);
        Assert.False(Stages.Icons[1].enabled);
        Play("close", "Interact", "close", "Hotbar2");
        Assert.Equal(1, Time.timeScale);
        Assert.True(Stages.Icons[1].enabled);
        Assert.Equal(1, Stages.Player.currentMask);
    }

    [Fact]
    public void HotbarKeysSelectAndWearOnlyOnTheGround()
    {
        Stages.Start("Stage1");
        Play("move 3 0.5", "Interact", "close", "Hotbar1");
        Assert.True(Stages.Highlights[0].activeSelf);
        Assert.Equal(0, Stages.Player.currentMask);
        Play("Hotbar1");
        Assert.False(Stages.Highlights[0].activeSelf);
        Assert.Equal(-1, Stages.Player.currentMask);
        Play("Hotbar2");
        Assert.Equal(1, Stages.Hotbar.SelectedIndex);
        Assert.Equal(-1, Stages.Player.currentMask);
        // The move line's own frame lets PlayerController.Update clear isGrounded, with the probe
        // at y 2.5, before Hotbar1 arrives.
        Play("move 3 3", "Hotbar1");
        Assert.Equal(1, Stages.Hotbar.SelectedIndex);
        Assert.Equal(-1, Stages.Player.currentMask);
    }

    [Fact]
    public void StageStartHidesIconsThenUnlocksItsDefaultMask()
    {
        Stages.Start("Stage2");
        Assert.All(Stages.Icons, icon => Assert.False(icon.enabled));
        // Start already ran one frame, and the test expects slot 2's icon only after this second
        // one.
        Play("");
        Assert.True(Stages.Icons[2].enabled);
        Assert.False(Stages.Panel.activeSelf);
    }

    [Fact]
    public void PortalLoadsTheOtherStageAndGameStateLivesOn()
    {
        Stages.Start("Stage1");
        var state = GameState.I;
        // The empty line gives the new stage a frame, as Start does, so its scripts' Start methods
        // run.
        Play("move 9 0.5", "Interact", "");
        Assert.Equal("Stage2", Stages.Stage);
        Assert.Same(state, GameState.I);
        // The implicit bool is false for a destroyed object, so this checks that the state
        // survived the load.
        Assert.True(state);
    }

    [Fact]
    public void HotbarItemSlotsClampAndHandOnTheSelection()
    {
        Stages.Start("Stage1");
        HotbarSlot? handed = null;
        Stages.Hotbar.OnSelectionChanged += (index, slot) => handed = slot;
        var item = new HotbarItem { itemId = "key" };
        Assert.True(Stages.Hotbar.UnlockSlot(3, item));
        Assert.False(Stages.Hotbar.UnlockSlot(4, item));
        Assert.True(Stages.Icons[3].enabled);
        // Out-of-range indexes clamp: 7 reads slot 3 and -1 reads slot 0.
        Assert.Same(item, Stages.Hotbar.GetSlot(7).item);
        Assert.True(Stages.Hotbar.GetSlot(-1).IsEmpty);
        Play("Hotbar4");
        Assert.Same(item, handed.Value.item);
    }

    [Fact]
    public void MasksPickedUpCarryToTheNextStageWithNoTutorial()
    {
        Stages.Start("Stage1");
        Play("move 3 0.5", "Interact", "close", "move 9 0.5", "Interact", "", "Hotbar1");
        Assert.Equal("Stage2", Stages.Stage);
        Assert.True(Stages.Icons[0].enabled);
        Assert.False(Stages.Panel.activeSelf);
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(0, Stages.Hotbar.SelectedIndex);
        Assert.Equal(0, Stages.Player.currentMask);
    }
}
