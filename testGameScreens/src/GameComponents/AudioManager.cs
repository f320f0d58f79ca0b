using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;

namespace test.GameComponents
{
    /// <summary>
    /// Plays one looping music track at a time and the menu sounds. Game1 calls Update each frame
    /// so a fade-out set through IsFadeOut can run.
    /// </summary>
    public class AudioManager
    {
        #region Fields
        private const float FADE_SECONDS = 1.0f;
        ContentManager content;
        SoundEffectInstance music;
        string currentTrack;
        #endregion

        #region Properties
        public bool IsFadeOut { get; set; }
        #endregion

        public AudioManager(Game game)
        {
            content = game.Content;
        }

        /// <summary>
        /// Starts the named track from Music\name. The track already playing carries on, so scenes
        /// sharing a background do not restart it; any other track replaces it.
        /// </summary>
        public void PlayMapSwitch(string trackName)
        {
            if (music != null && trackName.Equals(currentTrack))
            {
                IsFadeOut = false;
                music.Volume = 1.0f;
                return;
            }
            StopMusic();
            music = content.Load<SoundEffect>("Music\\" + trackName).CreateInstance();
            music.IsLooped = true;
            music.Play();
            currentTrack = trackName;
        }

        public void Update(GameTime gameTime)
        {
            if (!IsFadeOut)
                return;
            if (music != null && music.Volume > 0.0f)
            {
                music.Volume = MathHelper.Max(0.0f, music.Volume - (float)gameTime.ElapsedGameTime.TotalSeconds / FADE_SECONDS);
                return;
            }
            StopMusic();
        }

        private void StopMusic()
        {
            if (music != null)
            {
                music.Stop();
                music.Dispose();
            }
            music = null;
            currentTrack = null;
            IsFadeOut = false;
        }

        public void PlaySelectSound()
        {
            content.Load<SoundEffect>("Sounds\\select").Play();
        }

        public void PlayBackSound()
        {
            content.Load<SoundEffect>("Sounds\\back").Play();
        }

        public void PlayBuzzSound()
        {
            content.Load<SoundEffect>("Sounds\\buzz").Play();
        }
    }
}
