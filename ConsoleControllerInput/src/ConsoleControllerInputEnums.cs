/*
 * Names the controller buttons and the four player slots that ControllerInput turns into Unity
 * joystick key codes.
 */
using UnityEngine;

namespace ConsoleControllerInput
{
    public enum ControllerKey
    {
        Start,
        A,
        X_PlayStation,
        B,
        Circle,
        X_Xbox,
        Square,
        Y,
        Triangle,
        BumperLeft,
        BumperRight,
        Back,
    }

    public enum ControllerPlayer
    {
        Player1,
        Player2,
        Player3,
        Player4,
    }
}
