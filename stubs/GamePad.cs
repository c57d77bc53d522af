// Stand-in for the phone's Back button (read through Microsoft.Xna.Framework.Input.GamePad):
// Escape reports Buttons.Back as pressed for one call per key press.
namespace Microsoft.Xna.Framework.Input
{
    public static class GamePad
    {
        private static bool _escapeDown;

        public static GamePadState GetState(PlayerIndex playerIndex)
        {
            bool wasDown = _escapeDown;
            _escapeDown = Keyboard.GetState().IsKeyDown(Keys.Escape);

            if (_escapeDown && !wasDown)
            {
                return new GamePadState(Vector2.Zero, Vector2.Zero, 0, 0, Buttons.Back);
            }
            return new GamePadState();
        }
    }
}
