/*
 * Runs three isolated scene checks without booting the game. A message box window is opened
 * through its registered fabric on freshly made event, window and audio services. A JSON
 * text-style table is parsed with its defaults and fallbacks. A triangle grid mesh is built from a
 * height array. Each test sets up the static services it touches itself.
 */
using System.Linq;
using App.Config;
using App.Windows;
using ni.game.based.grid;
using ni.game.based.ui;
using ni.game.gameresources.events;
using ni.serialization;
using ni.ui;
using ni.utils.str;
using Support;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class SceneTests
    {
        [Fact]
        public void MessageBoxOpensThroughItsFabricAndOkClosesIt()
        {
            // Fresh router, window and audio managers are created so that the played-sounds list
            // and the window list start empty.
            GameServices.eventRouter = new ni.events.EventRouter();
            GameServices.windowManager = new WindowManager();
            GameServices.audioManager = new AudioManager();
            int created = 0;
            // Counts only ActionEvents that check true for "messageGodBoxCreated". Other actions
            // add 0.
            GameServices.eventRouter.registerListener<ActionEvent>(e => created += e.check("messageGodBoxCreated") ? 1 : 0);
            Str path = Str.create("Data/Windows/MessageGodBox");
            GameServices.windowManager.registerWindowFabric(path, new MessageBoxFabric());

            // The window comes from the registered MessageBoxFabric, so its runtime type is
            // MessageBoxWindow even though it is requested as UIWindowBaseObject.
            var window = GameServices.windowManager.openWindow<UIWindowBaseObject>(path, WindowType.Popup, null, false);
            Assert.IsType<MessageBoxWindow>(window);
            Assert.Equal(new[] { "flying scrolls" }, GameServices.audioManager.getPlayedSounds());
            Assert.Equal(1, created);
            Assert.Contains(window, GameServices.windowManager.getWindows());

            window.getChildByName<NIButton>("OK_btn").press();
            // Pressing OK plays a second sound, "flying scrolls_1", kills the window and removes
            // it from the manager.
            Assert.Equal(new[] { "flying scrolls", "flying scrolls_1" }, GameServices.audioManager.getPlayedSounds());
            Assert.False(window.isAlive());
            Assert.Empty(GameServices.windowManager.getWindows());
        }

        [Fact]
        public void TextStylesReadStylesWithFallbacks()
        {
            GameServices.resourceManager = new ResourceManager();
            var styles = new TextStyles();
            // Title uses an eight-digit color, read as RRGGBBAA, and a six-digit glow color, which
            // is expected to get alpha 1. Plain has no fontStyle, which is expected to give
            // Normal.
            styles.unSerialize(JsonSerializer.createFromString(@"{""fontStyles"":[
                {""name"":""Title"",""font"":""Marble"",""fontSize"":40,""fontStyle"":""bold"",""color"":""#FF800040"",""glowEnable"":true,""glowColor"":""#00FF00"",""glowPower"":0.5},
                {""name"":""Plain"",""font"":""Arial"",""fontSize"":18,""color"":""#102030""}]}"));

            TextStyle title = styles.GetStyle(Str.create("Title"));
            Assert.Equal(40, title.mySize);
            Assert.Equal(FontStyle.Bold, title.myFontStyle);
            Assert.Equal(new Color(1, 128 / 255f, 0, 64 / 255f), title.myColor);
            Assert.True(title.myGlowEnable);
            Assert.Equal(new Color(0, 1, 0, 1), title.myGlowColor);
            Assert.Equal(0.5f, title.myGlowPower);
            // The outline color was not given and is expected to default to white. Title names
            // font Marble but is expected to hold the Arial font object, the same instance Plain
            // gets.
            Assert.Equal(Color.white, title.myOutlineColor);
            Assert.Equal("Arial", title.myFont.name);
            TextStyle plain = styles.GetStyle(Str.create("Plain"));
            Assert.Equal(FontStyle.Normal, plain.myFontStyle);
            Assert.Same(title.myFont, plain.myFont);
            // An unknown style name returns the built-in "System" style, which is listed first
            // before the parsed styles in file order.
            Assert.Equal("System", styles.GetStyle(Str.create("Missing")).myName.String);
            Assert.Equal(new[] { "System", "Title", "Plain" }, styles.GetFontNames());

            // A second parse that names an existing style with only fontSize updates that style's
            // size to 30.
            styles.unSerialize(JsonSerializer.createFromString(@"{""fontStyles"":[{""name"":""Plain"",""fontSize"":30}]}"));
            Assert.Equal(30, styles.GetStyle(Str.create("Plain")).mySize);
        }

        [Fact]
        public void GridMeshTakesHeightsAndWindsItsTriangles()
        {
            // Sixteen heights, 0.00 to 0.15, are passed with a row width of 4 for a grid built 3
            // by 3.
            float[] heights = Enumerable.Range(0, 16).Select(i => i / 100f).ToArray();
            var grid = new TrianglesGridMeshWithHeights();
            grid.buildMesh(3, 3, 2f, 1, 1, heights, 4);

            Mesh mesh = grid.getMesh();
            // Height of an equilateral triangle with side 2, about 1.732. It is the z step between
            // rows, as the expected z values 0, h and 2h for vertices 0, 3 and 8 show.
            float h = 2f * (float)System.Math.Sqrt(3) / 2;
            Assert.Equal(9, mesh.vertices.Length);
            Assert.Equal(new Vector3(0, 10, 0), mesh.vertices[0]);
            // Row 1 is shifted by half a side, so vertex 3 sits at x 1. Row 2 is not shifted, so
            // vertex 8 sits at x 4, two sides from the origin.
            Assert.Equal(new Vector3(1, 18, h), mesh.vertices[3]);
            Assert.Equal(new Vector3(4, 30, 2 * h), mesh.vertices[8], new Vector3Comparer());
            // 24 indices make 8 triangles, two for each of the 2 by 2 cells. Their winding must
            // give unit normals with positive y, which is checked on the next line.
            Assert.Equal(new[] { 0, 3, 1, 1, 4, 2, 1, 3, 4, 2, 4, 5, 3, 6, 7, 4, 7, 8, 3, 7, 4, 4, 8, 5 }, mesh.triangles);
            Assert.All(mesh.normals, n => Assert.True(n.y > 0 && System.Math.Abs(n.x * n.x + n.y * n.y + n.z * n.z - 1) < 1e-4));
            // A second getMesh call must return the same Mesh instance, not a rebuilt one.
            Assert.Same(mesh, grid.getMesh());
        }

        /// <summary>
        /// Compares vectors within 1e-4 per component, for vertices whose z comes from a square
        /// root.
        /// </summary>
        private class Vector3Comparer : System.Collections.Generic.IEqualityComparer<Vector3>
        {
            public bool Equals(Vector3 a, Vector3 b)
            {
                return System.Math.Abs(a.x - b.x) < 1e-4 && System.Math.Abs(a.y - b.y) < 1e-4 && System.Math.Abs(a.z - b.z) < 1e-4;
            }

            public int GetHashCode(Vector3 v)
            {
                // A constant hash keeps every pair of near-equal vectors in the same bucket, since
                // a tolerance-based equality cannot be hashed per component.
                return 0;
            }
        }
    }
}
