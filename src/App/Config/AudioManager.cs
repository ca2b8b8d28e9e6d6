using System.Collections.Generic;

namespace App.Config
{
    /// <summary>
    /// Plays the game's sounds; it keeps the names of the sounds played, in order.
    /// </summary>
    public class AudioManager
    {
        private readonly List<string> myPlayedSounds = new List<string>();

        public void stopMusic(bool flag)
        {
        }

        /// <summary>
        /// Stops every sound and the music.
        /// </summary>
        public void clearAllAudio()
        {
        }

        public void playSFXSound(string soundName, bool loop, int arg3, bool arg4)
        {
            this.myPlayedSounds.Add(soundName);
        }

        public List<string> getPlayedSounds()
        {
            return this.myPlayedSounds;
        }
    }
}
