/*
 * Gives edge detection for the keyboard and four pads. Update shifts the current states into the
 * last ones and polls new ones, so a Released query is true only in the frame a key or button goes
 * from down to up. Update must run once per frame before any query, as Game1.Update does. Queries
 * before the first Update compare default states, in which nothing is down.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace test.GameComponents
{
    /// <summary>
    /// Keeps this frame's and last frame's keyboard and pad states; Game1 calls Update once a frame.
    /// </summary>
    public static class InputManager
    {
        #region Fields
        static KeyboardState keyboardState;
        static KeyboardState lastKeyboardState;
        /// <summary>
        /// These arrays are indexed by PlayerIndex cast to int, so slots 0 to 3 hold pads One to
        /// Four.
        /// </summary>
        static GamePadState[] gamePadStates = new GamePadState[4];
        static GamePadState[] lastGamePadStates = new GamePadState[4];
        #endregion

        public static void Update()
        {
            lastKeyboardState = keyboardState;
            keyboardState = Keyboard.GetState();
            for (int i = 0; i < gamePadStates.Length; i++)
            {
                lastGamePadStates[i] = gamePadStates[i];
                gamePadStates[i] = GamePad.GetState((PlayerIndex)i);
            }
        }

        public static bool KeyReleased(Keys key)
        {
            return keyboardState.IsKeyUp(key) && lastKeyboardState.IsKeyDown(key);
        }

        public static bool KeyDown(Keys key)
        {
            return keyboardState.IsKeyDown(key);
        }

        public static bool ButtonReleased(PlayerIndex index, Buttons button)
        {
            return gamePadStates[(int)index].IsButtonUp(button) && lastGamePadStates[(int)index].IsButtonDown(button);
        }

        public static bool ButtonDown(PlayerIndex index, Buttons button)
        {
            return gamePadStates[(int)index].IsButtonDown(button);
        }
    }
}
