/*
 * Answers per-player controller button queries by turning a button and player pair into one Unity
 * KeyCode and passing it to Unity's Input polling. GetKey, GetKeyDown and GetKeyUp each call
 * ReturnKeyCode, which picks a per-button helper, and that helper picks the chosen player's stored
 * code. The thirty-two static KeyCode fields are the only state; this class reads them and never
 * assigns them after initialization. A button or player value with no matching case logs an error,
 * calls Debug.Break and yields KeyCode.None.
 */
using UnityEngine;

namespace ConsoleControllerInput
{
    public static class ControllerInput
    {

        #region KeyCodes
        /// <summary>
        /// Player 1 codes. Each player block uses the same button numbers on its own joystick: 9
        /// Start, 16 to 19 for A, B, X and Y, 13 and 14 for the bumpers, and 10 Back.
        /// </summary>
        static KeyCode p1Start = KeyCode.Joystick1Button9;
        static KeyCode p1A = KeyCode.Joystick1Button16;
        static KeyCode p1B = KeyCode.Joystick1Button17;
        static KeyCode p1X = KeyCode.Joystick1Button18;
        static KeyCode p1Y = KeyCode.Joystick1Button19;
        static KeyCode p1BumpLeft = KeyCode.Joystick1Button13;
        static KeyCode p1BumpRight = KeyCode.Joystick1Button14;
        static KeyCode p1Back = KeyCode.Joystick1Button10;

        /// <summary>
        /// Same button numbers as player 1, moved to joystick 2; the player 3 and 4 blocks follow
        /// the same pattern.
        /// </summary>
        static KeyCode p2Start = KeyCode.Joystick2Button9;
        static KeyCode p2A = KeyCode.Joystick2Button16;
        static KeyCode p2B = KeyCode.Joystick2Button17;
        static KeyCode p2X = KeyCode.Joystick2Button18;
        static KeyCode p2Y = KeyCode.Joystick2Button19;
        static KeyCode p2BumpLeft = KeyCode.Joystick2Button13;
        static KeyCode p2BumpRight = KeyCode.Joystick2Button14;
        static KeyCode p2Back = KeyCode.Joystick2Button10;

        static KeyCode p3Start = KeyCode.Joystick3Button9;
        static KeyCode p3A = KeyCode.Joystick3Button16;
        static KeyCode p3B = KeyCode.Joystick3Button17;
        static KeyCode p3X = KeyCode.Joystick3Button18;
        static KeyCode p3Y = KeyCode.Joystick3Button19;
        static KeyCode p3BumpLeft = KeyCode.Joystick3Button13;
        static KeyCode p3BumpRight = KeyCode.Joystick3Button14;
        static KeyCode p3Back = KeyCode.Joystick3Button10;

        static KeyCode p4Start = KeyCode.Joystick4Button9;
        static KeyCode p4A = KeyCode.Joystick4Button16;
        static KeyCode p4B = KeyCode.Joystick4Button17;
        static KeyCode p4X = KeyCode.Joystick4Button18;
        static KeyCode p4Y = KeyCode.Joystick4Button19;
        static KeyCode p4BumpLeft = KeyCode.Joystick4Button13;
        static KeyCode p4BumpRight = KeyCode.Joystick4Button14;
        static KeyCode p4Back = KeyCode.Joystick4Button10;
        #endregion

        /// <summary>
        /// True on every frame the mapped button is held, as Unity's Input.GetKey reports it.
        /// </summary>
        public static bool GetKey(ControllerKey controllerKey, ControllerPlayer controllerPlayer)
        {
            return Input.GetKey(ReturnKeyCode(controllerKey, controllerPlayer));
        }

        /// <summary>
        /// True only on the frame the mapped button goes down.
        /// </summary>
        public static bool GetKeyDown(ControllerKey controllerKey, ControllerPlayer controllerPlayer)
        {
            return Input.GetKeyDown(ReturnKeyCode(controllerKey, controllerPlayer));
        }

        /// <summary>
        /// True only on the frame the mapped button is released.
        /// </summary>
        public static bool GetKeyUp(ControllerKey controllerKey, ControllerPlayer controllerPlayer)
        {
            return Input.GetKeyUp(ReturnKeyCode(controllerKey, controllerPlayer));
        }

        /// <summary>
        /// Two-level lookup: the button picks a helper and the helper picks the player's field. For
        /// example, Circle with Player2 goes to B(Player2), which returns p2B, that is
        /// Joystick2Button17.
        /// </summary>
        static KeyCode ReturnKeyCode(ControllerKey key, ControllerPlayer player)
        {
            switch (key)
            {
                case ControllerKey.BumperLeft:
                    return BumpLeft(player);
                case ControllerKey.BumperRight:
                    return BumpRight(player);
                case ControllerKey.Start:
                    return Start(player);
                case ControllerKey.A:
                    return A(player);
                case ControllerKey.B:
                    return B(player);
                case ControllerKey.X_Xbox:
                    return X(player);
                case ControllerKey.Y:
                    return Y(player);
                // PlayStation names reuse the Xbox helpers by position: X_PlayStation maps to A,
                // Circle to B, Square to X and Triangle to Y, so each pair reads the same physical
                // button.
                case ControllerKey.X_PlayStation:
                    return A(player);
                case ControllerKey.Circle:
                    return B(player);
                case ControllerKey.Square:
                    return X(player);
                case ControllerKey.Triangle:
                    return Y(player);
                case ControllerKey.Back:
                    return Back(player);
            }

            // Reached only by a ControllerKey value with no case, such as an integer cast to the
            // enum or a new member without a case here. The error is logged, Debug.Break pauses
            // the editor, and KeyCode.None is handed back to the Input query.
            Debug.LogError("Error: ControllerKey does not exist or has not been setup properly");
            Debug.Break();
            return KeyCode.None;
        }

        /// <summary>
        /// Reached from ReturnKeyCode for ControllerKey.Start.
        /// </summary>
        static KeyCode Start(ControllerPlayer player)
        {
            switch (player)
            {
                case ControllerPlayer.Player1:
                    return p1Start;
                case ControllerPlayer.Player2:
                    return p2Start;
                case ControllerPlayer.Player3:
                    return p3Start;
                case ControllerPlayer.Player4:
                    return p4Start;
                // The default case only breaks out, so a player value outside the four falls
                // through to the error below.
                default:
                break;

            }

            // Reached only by a ControllerPlayer value outside the four defined players; this
            // error block is repeated in every per-button helper.
            Debug.LogError("Error: Player does not exist");
            Debug.Break();
            return KeyCode.None;
        }

        /// <summary>
        /// Shared by ControllerKey.A and ControllerKey.X_PlayStation.
        /// </summary>
        static KeyCode A(ControllerPlayer player)
        {
            switch (player)
            {
                case ControllerPlayer.Player1:
                    return p1A;
                case ControllerPlayer.Player2:
                    return p2A;
                case ControllerPlayer.Player3:
                    return p3A;
                case ControllerPlayer.Player4:
                    return p4A;
                default:
                    break;

            }

            Debug.LogError("Error: Player does not exist");
            Debug.Break();
            return KeyCode.None;
        }

        /// <summary>
        /// Shared by ControllerKey.B and ControllerKey.Circle.
        /// </summary>
        static KeyCode B(ControllerPlayer player)
        {
            switch (player)
            {
                case ControllerPlayer.Player1:
                    return p1B;
                case ControllerPlayer.Player2:
                    return p2B;
                case ControllerPlayer.Player3:
                    return p3B;
                case ControllerPlayer.Player4:
                    return p4B;
                default:
                    break;

            }

            Debug.LogError("Error: Player does not exist");
            Debug.Break();
            return KeyCode.None;
        }

        /// <summary>
        /// Shared by ControllerKey.X_Xbox and ControllerKey.Square.
        /// </summary>
        static KeyCode X(ControllerPlayer player)
        {
            switch (player)
            {
                case ControllerPlayer.Player1:
                    return p1X;
                case ControllerPlayer.Player2:
                    return p2X;
                case ControllerPlayer.Player3:
                    return p3X;
                case ControllerPlayer.Player4:
                    return p4X;
                default:
                    break;

            }

            Debug.LogError("Error: Player does not exist");
            Debug.Break();
            return KeyCode.None;
        }

        /// <summary>
        /// Shared by ControllerKey.Y and ControllerKey.Triangle.
        /// </summary>
        static KeyCode Y(ControllerPlayer player)
        {
            switch (player)
            {
                case ControllerPlayer.Player1:
                    return p1Y;
                case ControllerPlayer.Player2:
                    return p2Y;
                case ControllerPlayer.Player3:
                    return p3Y;
                case ControllerPlayer.Player4:
                    return p4Y;
                default:
                    break;

            }

            Debug.LogError("Error: Player does not exist");
            Debug.Break();
            return KeyCode.None;
        }

        /// <summary>
        /// Reached only for ControllerKey.BumperLeft; every player uses button 13 on their own
        /// joystick.
        /// </summary>
        static KeyCode BumpLeft(ControllerPlayer player)
        {
            switch (player)
            {
                case ControllerPlayer.Player1:
                    return p1BumpLeft;
                case ControllerPlayer.Player2:
                    return p2BumpLeft;
                case ControllerPlayer.Player3:
                    return p3BumpLeft;
                case ControllerPlayer.Player4:
                    return p4BumpLeft;
                default:
                    break;

            }

            Debug.LogError("Error: Player does not exist");
            Debug.Break();
            return KeyCode.None;
        }

        /// <summary>
        /// Reached only for ControllerKey.BumperRight; every player uses button 14 on their own
        /// joystick.
        /// </summary>
        static KeyCode BumpRight(ControllerPlayer player)
        {
            switch (player)
            {
                case ControllerPlayer.Player1:
                    return p1BumpRight;
                case ControllerPlayer.Player2:
                    return p2BumpRight;
                case ControllerPlayer.Player3:
                    return p3BumpRight;
                case ControllerPlayer.Player4:
                    return p4BumpRight;
                default:
                    break;

            }

            Debug.LogError("Error: Player does not exist");
            Debug.Break();
            return KeyCode.None;
        }

        /// <summary>
        /// Reached only for ControllerKey.Back; every player uses button 10 on their own joystick.
        /// </summary>
        static KeyCode Back(ControllerPlayer player)
        {
            switch (player)
            {
                case ControllerPlayer.Player1:
                    return p1Back;
                case ControllerPlayer.Player2:
                    return p2Back;
                case ControllerPlayer.Player3:
                    return p3Back;
                case ControllerPlayer.Player4:
                    return p4Back;
                default:
                    break;

            }

            Debug.LogError("Error: Player does not exist");
            Debug.Break();
            return KeyCode.None;
        }
    }
}
