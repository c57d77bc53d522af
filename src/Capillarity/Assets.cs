/*
 * Holds the game's fonts and textures in two static dictionaries keyed by name. Initialize must
 * run before any Add call because it creates the dictionaries. Adding a name twice throws, as
 * Dictionary.Add does.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;

namespace Capillarity
{
    public static class Assets
    {
        public static Dictionary<string, SpriteFont> Fonts { get; set; }
        public static Dictionary<string, Texture2D> Textures { get; set; }
        
        public static void Initialize()
        {
            Fonts = new Dictionary<string, SpriteFont>();
            Textures = new Dictionary<string, Texture2D>();
        }

        public static void AddFont(string name, SpriteFont font)
        {
            Fonts.Add(name, font);
        }

        public static void AddTexture(string name, Texture2D texture)
        {
            Textures.Add(name, texture);
        }
    }
}
