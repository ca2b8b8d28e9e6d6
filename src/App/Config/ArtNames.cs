/*
 * Returns a new eight-element array of art identifier strings on every call, so each caller gets
 * its own copy to change.
 */
namespace App.Config
{
    public static class ArtNames
    {
        public static string[] GetArtNames()
        {
            return new string[]
            {
                "Art_1",
                "Art_2",
                "Art_3",
                "Art_4",
                "Art_5",
                "Art_6",
                "Art_7",
                "Art_8"
            };
        }
    }
}
