// Stand-in for the phone's touch screen (Microsoft.Xna.Framework.Input.Touch.TouchPanel):
// while the left mouse button is held it reports one touch at the mouse's position in the window.
namespace Microsoft.Xna.Framework.Input.Touch
{
    public static class TouchPanel
    {
        public static TouchCollection GetState()
        {
            MouseState mouse = Mouse.GetState();
            if (mouse.LeftButton != ButtonState.Pressed)
            {
                return new TouchCollection(new TouchLocation[0]);
            }

            return new TouchCollection(new[] { new TouchLocation(1, TouchLocationState.Moved, new Vector2(mouse.X, mouse.Y)) });
        }
    }
}
