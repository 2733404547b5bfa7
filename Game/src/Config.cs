/*
 * Declares the enumerations that the other scripts share for game flow, player and AI states,
 * input prompts, resources and weapons. PlayerSprite and PlayerGuiController switch on several of
 * them.
 */
using UnityEngine;

public enum GameState
{
    Menu,
    StartGame,
    Game,
    GameOver
}

public enum HeightLevel
{
    Ground,
    Level1,
    Level2,
    Level3
}

/// <summary>
/// PlayerSprite maps these to its own weapon indices: 0 to 3 for Fist, Axe, Spear and Bow. That
/// order differs from the order here.
/// </summary>
public enum EquippedItem
{
    Fist,
    Axe,
    Bow,
    Spear
}

public enum PlayerAction
{
    idle,
    walking,
    attack,
    jump,
    die
}

public enum ResourceType
{
    meat,
    wood,
    leaf,
    stone
}

public enum PlayerState
{
    Alive,
    HoldingResource,
    Down
}

public enum PromptType
{
    None,
    PickUp,
    Drop,
    Revive,
    Mine
}

public enum ButtonType
{
    None,
    ButtonA,
    ButtonB,
    ButtonX,
    ButtonY,
}

public enum NodeType
{
    Jump,
    Patrol,
    Flee,
    Target
}

public enum MoveDirection
{
    Left,
    Right,
}
public enum AIState
{
    Dead,
    Move,
    Flee,
    Jump,
    Attack
}

public enum AIType
{
    Passive,
    Hunter,
    Tank,
    Bird
}

public enum WeaponType
{
    Axe,
    Spear,
    Bow
}
