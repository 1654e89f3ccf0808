/*
 * Declares a two-value button type enum and an Enter/Update/Exit state interface.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public enum BTNType
{
    Start,
    Exit,
}

public interface IState
{
    void Enter();
    void Update();
    void Exit();
}
