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
        Assert.True(copy == null);
        Assert.True(state.UnlockMask(1));
        Assert.False(state.UnlockMask(1));
        Assert.False(state.UnlockMask(-1));
        Assert.False(state.UnlockMask(4));
        state.ResetAll();
        Assert.DoesNotContain(true, state.maskUnlocked);
    }
}
