// The drawing activities: the tools' pixels, the flood fill, layer merges, the input helpers (Input.Dot with
// PathGesture, DrawingSurface), driven through the Player's input where a user draws.
using System.Collections.Generic;
using System.Linq;
using CYDAVIK.Core.V1.Doodle;
using CYDAVIK.Core.V1.Input;
using UnityEngine;
using UnityEngine.UI;
using UnityStandIn;
using Xunit;

namespace Tests
{
    public class DoodleTests
    {
        static Transform Canvas()
        {
            return new GameObject("Canvas", typeof(Canvas)).transform;
        }

        static Color32[] Solid(int count, Color32 c)
        {
            return Enumerable.Repeat(c, count).ToArray();
        }

        [Fact]
        public void DotsAreJoinedInOrderByDraggingFromTheCurrentDot()
        {
            Engine.Empty();
            Player.Scenes.RegisterAll();
            Dot.ClearPoints();
            Transform canvas = Canvas();
            var positions = new[] { new Vector3(100, 100, 0), new Vector3(200, 100, 0), new Vector3(200, 200, 0) };
            List<Dot> dots = positions.Select(p => Dot.Create(p, canvas)).ToList();
            var reached = new List<int>();
            int fails = 0;
            for (int i = 0; i < dots.Count; i++)
            {
                dots[i].name = "Dot" + i;
                dots[i].Initialize();
                dots[i].DragSuccess += d => reached.Add(d.index);
                dots[i].DragFail += () => fails++;
            }
            Assert.Equal("3", dots[2].GetComponentInChildren<Text>().text);

            HostInput.Drag("Dot1", 200, 100, 200, 200);
            Host.RunFrames(8);
            Assert.Empty(reached);
            HostInput.Drag("Dot0", 100, 100, 100, -50);
            Host.RunFrames(8);
            Assert.Equal((0, 1), (Dot.currentIndex, fails));
            HostInput.Drag("Dot0", 100, 100, 200, 100);
            HostInput.Drag("Dot1", 200, 100, 200, 200);
            Host.RunFrames(16);
            Assert.Equal(new[] { 1, 2 }, reached);
            Assert.Equal(2, Dot.currentIndex);
        }

        [Fact]
        public void DrawingSurfacePaintsThePencilLineButNotTheMaskedPixels()
        {
            Engine.Empty();
            var mask = new Texture2D(32, 32);
            mask.SetPixel(10, 2, Color.black);
            DrawingSurface surface = new GameObject("Surface", typeof(RectTransform), typeof(Image)).AddComponent<DrawingSurface>();
            surface.transform.SetParent(Canvas(), false);
            surface.Initialize(32, 32, mask);
            // the 32 x 32 surface sits at the centre of the 1024 x 768 screen: pixel (x, y) is at (496 + x, 368 + y)
            HostInput.Drag("Canvas/Surface", 498, 370, 520, 370);
            Host.RunFrames(8);
            Color32[] pixels = mask.GetPixels32();
            Assert.Equal(new Color32(0, 255, 0, 255), pixels[2 * 32 + 2]);
            Assert.Equal(new Color32(0, 255, 0, 255), pixels[2 * 32 + 24]);
            Assert.Equal(new Color32(0, 0, 0, 255), pixels[2 * 32 + 10]);
            Assert.Equal(new Color32(255, 255, 255, 255), pixels[3 * 32 + 2]);
        }

        [Fact]
        public void FloodFillStopsAtOtherColoursAndLeavesASameColourFillAlone()
        {
            Color32 white = new Color32(255, 255, 255, 255), black = new Color32(0, 0, 0, 255), red = new Color32(255, 0, 0, 255);
            Color32[] pixels = Solid(25, white);
            for (int y = 0; y < 5; y++) pixels[y * 5 + 2] = black;
            TextureUtilities.FloodFill(0, 0, 5, 5, white, red, ref pixels);
            Assert.Equal(10, pixels.Count(p => p.Equals(red)));
            Assert.True(pixels[3].Equals(white) && pixels[2].Equals(black));
            TextureUtilities.FloodFill(0, 0, 5, 5, red, red, ref pixels);
            Assert.Equal(10, pixels.Count(p => p.Equals(red)));

            Color32[] single = Solid(9, black);
            single[4] = white;
            TextureUtilities.FloodFill(1, 1, 3, 3, white, red, ref single);
            Assert.True(single[4].Equals(red));
        }
    }
}
