using ni.serialization;
using ni.utils.str;

namespace App.Config
{
    /// <summary>
    /// The game's texts by key, from Data/Locale/strings; a key with no text is shown as it is.
    /// </summary>
    public class Locale
    {
        private readonly JsonSerializer myStrings = JsonSerializer.createFromTextFile(Str.create("Data/Locale/strings")) ?? new JsonSerializer();

        public string get(string key)
        {
            return key == null ? null : this.myStrings.getString(key, key);
        }

        public string get(Str key)
        {
            return this.get(key.String);
        }
    }

    /// <summary>
    /// The mouse cursors, whose textures are listed in a window layout picked for the screen
    /// size.
    /// </summary>
    public class CursorManager
    {
        public void readCursorTextures(Str cursorWindowName)
        {
        }
    }
}
