/*
 * Holds one texture and draws it stretched over the whole Game1.Width by Game1.Height screen,
 * whatever the texture's own size.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace test.GameComponents
{
    public class Background
    {
        Texture2D texture;

        public Background(Texture2D texture)
        {
            this.texture = texture;
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(texture, new Rectangle(0, 0, Game1.Width, Game1.Height), Color.White);
        }
    }
}
