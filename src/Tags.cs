/*
 * Tag and joystick names. The shown code compares Unity tags with Tags values through ToString(),
 * which returns the member name, not the Description text. Enum names must therefore match the
 * scene's tag strings exactly.
 */
using System;
using System.ComponentModel;
using UnityEngine;


public enum Tags
{
    [Description("Grandma")]
    Grandma,
    [Description("Ground")]
    Ground,
    [Description("Player")]
    Player,
    [Description("FallingObstacle")]
    FallingObstacle,
    [Description("Coin")]
    Coin,
    [Description("GameMaster")]
    GameMaster,
    [Description("Ladder")]
    Ladder,
    [Description("FirstCheckpoint")]
    FirstCheckpoint,
    [Description("Pushable")]
    Pushable,
    [Description("Umbrella")]
    Umbrella

}

/// <summary>
/// Mask and Action both carry the Description "Action".
/// </summary>
public enum JoystickState
{
    [Description("Jump")]
    Jump,
    [Description("Action")]
    Mask,
    [Description("Action")]
    Action,
    [Description("Umbrela")]
    Umbrela,
    [Description("None")]
    None
}
