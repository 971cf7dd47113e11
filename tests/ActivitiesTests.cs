// The activities: the drawing scene and its tools' pixels, the flood fill, layer merges, undo and redo, the replay;
// dot-to-dot, paint-by-number, table forms, subject navigation; the input helpers (Input.Dot with PathGesture,
// DrawingSurface). Driven through the Player's input where the user acts.
using System.Collections.Generic;
using System.Linq;
using CYDAVIK.Core.V1.Doodle;
using CYDAVIK.Core.V1.Frameworks.MonoMVC;
using CYDAVIK.Core.V1.Input;
using CYDAVIK.Core.V1.Navigation;
using CYDAVIK.Core.V1.TableFromsExamples;
using UnityEngine;
using UnityEngine.UI;
using UnityStandIn;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Every test here first calls Engine.Empty or Engine.Start, except the flood-fill test, which
    /// works on plain pixel arrays and never touches the engine.
    /// </summary>
    public class ActivitiesTests
    {
        static Transform Canvas()
        {
            return new GameObject("Canvas", typeof(Canvas)).transform;
        }

        /// <summary>
        /// Builds a pixel array of count copies of one colour, laid out row by row for
        /// TextureUtilities.FloodFill.
        /// </summary>
        static Color32[] Solid(int count, Color32 c)
        {
            return Enumerable.Repeat(c, count).ToArray();
        }

        /// <summary>
        /// The layer's rect covers the whole texture, so the point a tool receives is also the
        /// pixel it changes. Pass isMask true to make the view the mask argument of a masked tool.
        /// </summary>
        static LayerView View(Texture2D texture, bool isMask = false)
        {
            LayerView view = new GameObject("layer").AddComponent<LayerView>();
            view.texture = texture;
            view.rect = new Rect(0, 0, texture.width, texture.height);
            view.isMask = isMask;
            return view;
        }

        /// <summary>
        /// Always builds a 20 x 20 texture. The callback gets each pixel's x and y and returns that
        /// pixel's colour, as Unity's SetPixel takes them with y counted from the bottom row.
        /// </summary>
        static Texture2D Texture(System.Func<int, int, Color> colour)
        {
            var texture = new Texture2D(20, 20);
            for (int y = 0; y < 20; y++)
                for (int x = 0; x < 20; x++) texture.SetPixel(x, y, colour(x, y));
            return texture;
        }

        // one stroke through the points on a white 20 x 20 layer in red, as the DrawingController runs a tool
        static Texture2D Stroke(Tool tool, params Vector2[] points)
        {
            return Stroke(tool, Texture((x, y) => Color.white), null, points);
        }

        /// <summary>
        /// Tools that need the active layer draw on a clone, which also becomes the view's texture.
        /// The result is whatever OnDrawingEnd returns, so callers read pixels from the tool's
        /// output. The first point starts the stroke, every later point goes to OnDraw, and the
        /// last also ends it. A single-point stroke, such as a stamp or a bucket, therefore begins
        /// and ends at the same point with no OnDraw. The primary colour is red and the secondary
        /// blue.
        /// </summary>
        static Texture2D Stroke(Tool tool, Texture2D layer, LayerView mask, params Vector2[] points)
        {
            LayerView view = View(layer);
            Texture2D clone = tool.DoesNeedActiveLayerForDraw() ? Object.Instantiate(layer) : null;
            if (clone != null) view.texture = clone;
            tool.InitDrawingTool(points[0], new Texture2D(20, 20), clone, view, mask, 1, Color.red, Color.blue, view.rect);
            tool.OnDrawingBegin(points[0]);
            foreach (Vector2 p in points.Skip(1)) tool.OnDraw(p);
            return tool.OnDrawingEnd(points[points.Length - 1]);
        }

        /// <summary>
        /// Reads pixels in (x, y) pairs; a trailing odd value is ignored because of i + 1 &lt;
        /// Length. Any zero-alpha pixel is "clear" whatever its RGB. Pure white, red and black get
        /// names, and anything else is printed as "r,g,b,a", for example opaque blue as
        /// "0,0,255,255".
        /// </summary>
        static string At(Texture2D t, params int[] xy)
        {
            var names = new List<string>();
            for (int i = 0; i + 1 < xy.Length; i += 2)
            {
                Color32 c = t.GetPixel(xy[i], xy[i + 1]);
                names.Add(c.a == 0 ? "clear" : c.r == 255 && c.g == 255 && c.b == 255 ? "white" : c.r == 255 && c.g == 0 && c.b == 0 ? "red"
                    : c.r == 0 && c.g == 0 && c.b == 0 ? "black" : c.r + "," + c.g + "," + c.b + "," + c.a);
            }
            return string.Join(" ", names);
        }

        [Fact]
        public void EachToolLeavesItsStrokeOnTheLayer()
        {
            Engine.Empty();
            // The 1-pixel pencil colours only the row of the stroke.
            Assert.Equal("red red white", At(Stroke(new PencilTool(0, 1), new Vector2(2, 5), new Vector2(12, 5)), 2, 5, 12, 5, 2, 6));
            // The 3-pixel pencil along y = 5 covers rows 4 to 6, so row 7 stays white.
            Assert.Equal("red red white", At(Stroke(new PencilTool(0, 3), new Vector2(2, 5), new Vector2(12, 5)), 7, 4, 7, 6, 7, 7));
            Assert.Equal("red white", At(Stroke(new CircleBrushTool(1, 2, 1, false), new Vector2(5, 10), new Vector2(15, 10)), 10, 10, 10, 15));
            var grain = new Texture2D(2, 2);
            Drawing.FillTextureOneColor(grain, new Color(0, 0, 0, 0.5f));
            // The half-transparent black grain gives a mixed pixel, neither red nor white, where
            // the textured brush passes.
            Assert.Equal("255,126,126,255", At(Stroke(new CircleBrushTexturedTool(9, 2, 1, grain), new Vector2(5, 10), new Vector2(15, 10)), 10, 10));
            // The eraser clears pixels on its path, while a pixel 6 rows away stays white.
            Assert.Equal("clear white", At(Stroke(new EraserTool(2, 3, 1), new Vector2(5, 10), new Vector2(15, 10)), 10, 10, 10, 16));
            Assert.Equal("red white", At(Stroke(new StampTool(7, 2), new Vector2(10, 10)), 10, 10, 15, 15));
            // shapes are drawn anew at each drag position from where the stroke began
            Assert.Equal("red white", At(Stroke(new LineTool(4, 1, 1), new Vector2(2, 2), new Vector2(5, 15), new Vector2(17, 17)), 10, 10, 5, 15));
            // Only the outline is drawn. The left edge at x = 4 and the top edge at y = 12 are
            // red, and the inside point (10, 8) is white.
            Assert.Equal("red white red", At(Stroke(new RectTool(5, 1), new Vector2(4, 4), new Vector2(15, 12)), 4, 8, 10, 8, 10, 12));
            // The circle fits the box from (2, 2) to (18, 18), so (10, 17) is on its rim and the
            // centre stays white.
            Assert.Equal("red white", At(Stroke(new CircleTool(10, 1, false, false, 64), new Vector2(2, 2), new Vector2(18, 18)), 10, 17, 10, 10));
            Assert.Equal("red white", At(Stroke(new StarTool(11, 2, Mathf.PI / 2, false, true, 5, 0.4f, 1), new Vector2(10, 10), new Vector2(3, 3)), 10, 16, 17, 3));
            // (10, 10) lies on the edge from (2, 2) to (17, 17) of the three-point shape.
            Assert.Equal("red", At(Stroke(new FreePoligoneShapeTool(12, 1), new Vector2(2, 2), new Vector2(17, 2), new Vector2(17, 17)), 10, 10));
            // From x = 1, with both length arguments 3, x = 2 and x = 8 fall inside dashes and x =
            // 5 in the gap between them.
            Assert.Equal("red white red", At(Stroke(new DashLineTool(13, 1, 1, 3, 3), new Vector2(1, 10), new Vector2(19, 10)), 2, 10, 5, 10, 8, 10));

            // Column 10 is a black wall. A fill from (3, 3) reaches the far corner (9, 19) on its
            // own side, but not the wall or (11, 5) beyond it.
            Texture2D wall = Texture((x, y) => x == 10 ? Color.black : Color.white);
            Assert.Equal("red red black white", At(Stroke(new BucketTool(6, true, 32), wall, null, new Vector2(3, 3)), 3, 3, 9, 19, 10, 5, 11, 5));
        }

        [Fact]
        public void MaskedToolsStayInsideTheMaskLayerUnderTheStroke()
        {
            Engine.Start("DrawingExampleScene"); // the Player's pass for the merge shader
            // The mask is opaque black on the left half (x < 10) and clear on the right. Each
            // masked tool below is checked at x = 5 inside and x = 15 outside.
            LayerView mask = View(Texture((x, y) => x < 10 ? Color.black : Color.clear), true);
            Texture2D white = Texture((x, y) => Color.white);
            Assert.Equal("red white", At(Stroke(new BrushWithMasking(1, 2, 1, false), white, mask, new Vector2(3, 10), new Vector2(17, 10)), 5, 10, 15, 10));
            Assert.Equal("white", At(Stroke(new FeltTipWithMasking(1, 2, 1, false), white, mask, new Vector2(3, 10), new Vector2(17, 10)), 15, 10));
            Assert.Equal("white", At(Stroke(new PencilWithMasking(1, 2, 1, false), white, mask, new Vector2(3, 10), new Vector2(17, 10)), 15, 10));
            Assert.Equal("white", At(Stroke(new CrayonWithMasking(1, 2, 1, false), white, mask, new Vector2(3, 10), new Vector2(17, 10)), 15, 10));
            // With strength 0.5, the eraser lowers alpha inside the mask and leaves full alpha
            // outside it.
            Texture2D erased = Stroke(new EraserWithMasking(2, 3, 0.5f), white, mask, new Vector2(3, 10), new Vector2(17, 10));
            Assert.True(erased.GetPixel(5, 10).a < 0.9f && erased.GetPixel(15, 10).a == 1);
            Assert.Equal("red white", At(Stroke(new TexturingTool(0, null), white, mask, new Vector2(3, 3)), 3, 15, 15, 15));
            // On an all-red layer, the fill turns only the masked half white.
            Assert.Equal("white red", At(Stroke(new EraserFillTool(5, Color.white), Texture((x, y) => Color.red), mask, new Vector2(3, 3)), 3, 15, 15, 15));
            // Drawing.Mode is set through the type, so it is shared; the finally restores CPU mode
            // even when the GL assertion fails, so later strokes run in CPU mode.
            Drawing.Mode = Drawing.DrawingMode.GL;
            try
            {
                Assert.Equal("white red", At(Stroke(new EraserFillTool(5, Color.white), Texture((x, y) => Color.red), mask, new Vector2(3, 3)), 3, 15, 15, 15));
            }
            finally
            {
                Drawing.Mode = Drawing.DrawingMode.CPU;
            }
            Assert.Equal("red white", At(Stroke(new DashLineTool(13, 1, 1, 30, 0), white, mask, new Vector2(1, 10), new Vector2(19, 10)), 5, 10, 15, 10));
        }

        /// <summary>
        /// Gives null for an id with no layer, as the check after DeleteLayerIC relies on.
        /// </summary>
        static LayerView Layer(int id)
        {
            return LayerViewSet.instance.GetLayerViewById(id);
        }

        /// <summary>
        /// Lets one second of game time pass after each command before the next assertion reads the
        /// scene.
        /// </summary>
        static void Run(InputCommand command)
        {
            Facade.instance.Run(command);
            Host.RunSeconds(1);
        }

        [Fact]
        public void DrawingSceneDrawsOnTheActiveLayerUndoesRedoesAndReplaysAStroke()
        {
            Engine.Start("DrawingExampleScene");
            Host.RunSeconds(2);
            // the 320 x 240 document is centred on the 1024 x 768 screen: pixel (x, y) is at (352 + x, 264 + y)
            HostInput.Drag("Canvas/View/ViewBuilder/Drawing", 402, 304, 502, 304);
            Host.RunSeconds(1);
            // The screen drag from x 402 to 502 maps to document pixels (50, 40) to (150, 40). The
            // stroke is blue and one pixel thick, so row 41 stays clear.
            Assert.Equal("0,0,255,255 clear", At(Layer(3).texture, 50, 40, 50, 41));
            HostInput.Tap("UndoIcon");
            Host.RunSeconds(1);
            Assert.Equal("clear", At(Layer(3).texture, 50, 40));
            HostInput.Tap("RedoIcon");
            Host.RunSeconds(1);
            Assert.Equal("0,0,255,255", At(Layer(3).texture, 100, 40));

            HostInput.Tap("SwapColorIcon"); // red, the secondary colour, becomes the primary
            Host.RunSeconds(1);
            // Pixel (100, 200) lies 80 pixels into this 100-pixel path. Half a second into the
            // one-second replay it is still clear, and by 2.5 s it is red.
            var path = new List<Vector3> { new Vector3(20, 200, 0), new Vector3(120, 200, 0) };
            Facade.instance.PlayCallBackOutputCommand(new List<OutputCommand> { new PlayDrawingAnimationOC(new AnimationData(path, 1f)) });
            Host.RunSeconds(0.5f);
            Assert.Equal("clear", At(Layer(3).texture, 100, 200));
            Host.RunSeconds(2);
            Assert.Equal("red", At(Layer(3).texture, 100, 200));

            Run(new SelectToolIC(8)); // the dropper takes the colour of all the layers under it: the grey disc
            // Screen (512, 384) maps to document pixel (160, 120), the centre of the 320 x 240
            // document. A zero-length drag acts as a tap there.
            HostInput.Drag("Canvas/View/ViewBuilder/Drawing", 512, 384, 512, 384);
            Host.RunSeconds(1);
            Run(new SelectToolIC(0));
            // This stroke lands on row 100 (364 − 264) in the colour the dropper picked.
            HostInput.Drag("Canvas/View/ViewBuilder/Drawing", 402, 364, 502, 364);
            Host.RunSeconds(1);
            Assert.Equal("128,128,128,255", At(Layer(3).texture, 100, 100));

            HostInput.Tap("1"); // the tool set of the 3-pixel pencil, whose selection comes while the next stroke is under way
            Host.RunFrames(3);
            // Screen rows 384 and 404 map to pixel rows 120 and 140. Row 121 stays clear, so the
            // first stroke after the tap is still 1 pixel wide. Row 141 is covered, so the second
            // uses the 3-pixel pencil.
            foreach (int y in new[] { 384, 404 })
            {
                HostInput.Drag("Canvas/View/ViewBuilder/Drawing", 402, y, 502, y);
                Host.RunSeconds(1);
            }
            Assert.Equal("128,128,128,255 clear 128,128,128,255", At(Layer(3).texture, 50, 120, 50, 121, 50, 141));
        }

        [Fact]
        public void LayersMergeDownByZOrderAndUndoBringsTheirViewsBack()
        {
            Engine.Start("DrawingExampleScene");
            Host.RunSeconds(2);
            HostInput.Tap("M#2"); // the grey disc of layer 2 merged over the white background below it
            Host.RunSeconds(1);
            // After merging, only one layer besides 3 remains. The disc's left rim falls between x
            // 100 and 101.
            LayerView merged = LayerViewSet.instance.GetAllLayers().Single(l => l.id != 3);
            Assert.Equal("128,128,128,255 white white 128,128,128,255", At(merged.texture, 160, 120, 10, 10, 100, 120, 101, 120));
            HostInput.Tap("UndoIcon");
            Host.RunSeconds(1);
            // The undo restores all three layer ids, which are compared in sorted order.
            Assert.Equal(new[] { 1, 2, 3 }, LayerViewSet.instance.GetAllLayers().Select(l => l.id).OrderBy(id => id));

            Run(new SelectLayerIC(1));
            Run(new AddLayerIC(Color.red)); // inserted above the background, under the disc
            Run(new MergeDownLayerIC(2));
            // Merging gives the result a new id above the existing three.
            merged = LayerViewSet.instance.GetAllLayers().Single(l => l.id > 3);
            Assert.Equal("128,128,128,255 red", At(merged.texture, 160, 120, 10, 10));

            Run(new ChangeLayerVisibilityIC(3, true));
            Assert.False(Layer(3).gameObject.activeSelf);
            Run(new ChangeLayerColorIC(3, Color.green));
            Run(new ClearLayerIC(1));
            Assert.Equal("clear", At(Layer(1).texture, 10, 10));
            Run(new DeleteLayerIC(3));
            Assert.Null(Layer(3));
            Run(new AddTextLayerIC(new Texture2D(8, 8), Vector2.zero, "1 Hello?", new Font("Arial"), 24, Color.blue, new Rect(10, 10, 200, 40), false));
            Assert.Contains(LayerViewSet.instance.GetAllLayers(), l => l.name.Contains("txt_dynm"));
            // Five undos reverse, newest first, the text layer, deletion, clear, colour and
            // visibility commands. They stop short of the merge.
            for (int i = 0; i < 5; i++) Run(new UndoIC());
            Assert.DoesNotContain(LayerViewSet.instance.GetAllLayers(), l => l.name.Contains("txt_dynm"));
            Assert.Equal("white", At(Layer(1).texture, 10, 10));
            Assert.True(Layer(3).gameObject.activeSelf);
            Assert.Equal(Color.white, Layer(3).GetColor());
        }

        [Fact]
        public void UndoOfALayerDeletionSelectsTheRestoredLayerForTheLayerButtons()
        {
            Engine.Start("DrawingExampleScene");
            Host.RunSeconds(2);
            // The red colour ending up on layer 3, with layer 2 still white, shows the undo made
            // the restored layer the selected one.
            foreach (string button in new[] { "X#3", "UndoIcon", "R" }) // the top layer deleted and brought back, then coloured
            {
                HostInput.Tap(button);
                Host.RunSeconds(1);
            }
            Assert.Equal(new[] { Color.red, Color.white }, new[] { Layer(3).GetColor(), Layer(2).GetColor() });
        }

        /// <summary>
        /// A dot's number is appended to form the object path of that dot's view.
        /// </summary>
        const string Dots = "Canvas/View/ViewBuilder/DotViewContainer/dot_";

        [Fact]
        public void DotToDotJoinsTappedDotsInOrderAndCompletesWithTheLastLine()
        {
            Engine.Start("DotToDotDrawingExampleScene");
            Host.RunSeconds(2);
            // the dots' texture pixels: 1 (60, 40), 2 (220, 30), 3 (260, 140), 4 (140, 210), 5 (50, 150)
            foreach (int dot in new[] { 1, 3 })
            {
                HostInput.Tap(Dots + dot);
                Host.RunSeconds(1);
            }
            // Dot 3 was tapped out of turn, so the midpoint of 2 to 3 is still clear.
            Assert.Equal("clear", At(Layer(2).texture, 240, 85));
            foreach (int dot in new[] { 2, 3, 4, 5 })
            {
                HostInput.Tap(Dots + dot);
                Host.RunSeconds(1);
            }
            Assert.Equal("red red red", At(Layer(2).texture, 140, 35, 240, 85, 95, 180));
            Assert.Contains("TextArea \"Congratulations!\" = \"Level complete!\"", HostInput.Screen());
        }

        [Fact]
        public void DotToDotCircleEndsOnTheNextDotAfterQuickTaps()
        {
            Engine.Start("DotToDotDrawingExampleScene");
            Host.RunSeconds(2);
            foreach (int dot in new[] { 1, 2, 3 })
            {
                // Only 3 frames separate the taps. After 5 s the helper circle must rest on dot 4,
                // the one after the last tapped.
                HostInput.Tap(Dots + dot); // the next tap comes while the helper circle still moves
                Host.RunFrames(3);
            }
            Host.RunSeconds(5);
            Transform circle = GameObject.Find("Canvas/View/ViewBuilder/DotViewContainer").transform.Cast<Transform>().Single(t => t.name.StartsWith("DotCircle"));
            Assert.Equal(GameObject.Find(Dots + 4).transform.position, circle.position);
        }

        [Fact]
        public void DotToDotInDragModeKeepsOnlyALineFromTheCurrentDotToTheNext()
        {
            Engine.Start("DotToDotDrawingExampleScene");
            Host.RunSeconds(2);
            Run(new SetLevelDifficultyIC(2));
            Assert.Equal(4, ChangeLevelDifficultyPanel.instance.maxLevelDifficulty);
            int lines = LayerViewSet.instance.activeLayerId;
            Assert.NotEqual(2, lines);
            // The drag from screen (572, 294) to (612, 404) is document (220, 30) to (260, 140),
            // dot 2 to dot 3. Dot 1 is still current, so nothing is drawn.
            HostInput.Drag(Dots + 2, 572, 294, 612, 404);
            Host.RunSeconds(1);
            Assert.Equal("clear", At(Layer(lines).texture, 240, 85));
            // Screen (412, 304) is dot 1 at (60, 40). Dragging from it to dot 2 draws through
            // their midpoint (140, 35).
            HostInput.Drag(Dots + 1, 412, 304, 572, 294);
            Host.RunSeconds(1);
            Assert.Equal("red", At(Layer(lines).texture, 140, 35));
        }

        [Fact]
        public void PaintByKeepsAFillOnlyInTheColourOfTheNumberedRegion()
        {
            Engine.Start("PaintByExampleScene");
            Host.RunSeconds(2);
            // the 640 x 480 picture is centred: pixel (x, y) is at (192 + x, 144 + y); the bottom-left region is number 2
            // (green), the bottom-right one has no number
            foreach (string colour in new[] { "PaletteColor#3", "PaletteColor#2" })
            {
                HostInput.Tap(colour);
                Host.RunSeconds(1);
                // Screen (202, 154) is picture pixel (10, 10) in the bottom-left region. Colour 3
                // is refused there and colour 2 is kept.
                HostInput.Drag("Canvas/View/ViewBuilder/Drawing", 202, 154, 202, 154);
                Host.RunSeconds(1);
                if (!colour.EndsWith("3")) continue;
                Assert.Equal("white", At(LayerViewSet.instance.GetAllLayers()[0].texture, 300, 100));
                HostInput.Tap("UndoIcon"); // the refused fill is undone and the picture stays as it was
                Host.RunSeconds(1);
                Assert.Equal("white", At(LayerViewSet.instance.GetAllLayers()[0].texture, 300, 100));
            }
            // Screen (592, 244) is pixel (400, 100) in the unnumbered bottom-right region, which
            // takes colour 2. The black pixel at x 320 is the border between the regions, and (10,
            // 260) lies in a region that was never filled.
            HostInput.Drag("Canvas/View/ViewBuilder/Drawing", 592, 244, 592, 244);
            Host.RunSeconds(1);
            Assert.Equal("0,255,0,255 0,255,0,255 black 0,255,0,255 white",
                At(LayerViewSet.instance.GetAllLayers()[0].texture, 10, 10, 300, 100, 320, 100, 400, 100, 10, 260));
        }

        [Fact]
        public void NextAndPreviousTablesStopAtTheEndsWithoutLosingTheShownTable()
        {
            Engine.Empty();
            var model = new TableModel();
            Facade.instance.SetNewModel(model);
            Facade.instance.Run(new TableCreateNewDocumentIC());
            TableDocument doc = model.GetTableDocument();
            Assert.Equal(1, doc.selectedTableId);
            var shown = new List<string>();
            foreach (bool previous in new[] { false, false, false, true })
            {
                // Each command yields exactly one output command, or Single throws. A message
                // appears where no table follows.
                OutputCommand oc = new ShowNextTableIC(previous).Invoke(model).Single();
                shown.Add(oc is ShowTableOC ? ((ShowTableOC)oc).questionCard.name : ((ShowMessageOC)oc).title);
            }
            // Next past the third table shows the "No Table" message, but the third stays
            // selected, since Previous then gives the second.
            Assert.Equal(new[] { "Second table", "Third table", "No Table", "Second table" }, shown);
        }

        [Fact]
        public void NavigationStateHasBothCategoryRowsAndPagesTheActivities()
        {
            Engine.Empty();
            var model = new NavigationModel();
            Facade.instance.SetNewModel(model);
            Facade.instance.Run(new LoadNavigationDocumentIC(DocumentFolderType.STREAMING_ASSETS, "jsonfromserver_forparse"));
            // Page 1 is the last of the 2 pages, as the navigation view test also shows, so page
            // numbers count from 0.
            NavigationDocumentState state = model.GetNavigationDocument().BuilNewCurrentState(new List<int> { 2, 1 }, 1);
            Assert.Equal(new[] { "0:PreK", "0:K", "0:Grade 1", "1:Math", "1:Reading", "1:Art" }, state.categoryButtonNames.Select(b => b.row + ":" + b.text));
            Assert.Equal(6, state.categoryButtonNames.Select(b => b.id).Distinct().Count());
            Assert.Equal(2, state.pageCount);
            Assert.Equal(new[] { "Dots", "Colors" }, state.activityButtons.Select(b => b.text));
        }

        [Fact]
        public void DotsAreJoinedInOrderByDraggingFromTheCurrentDot()
        {
            Engine.Empty();
            Player.Scenes.RegisterAll();
            // Dot keeps state on the type itself (ClearPoints, currentIndex), so it is cleared
            // before any dot is created.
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
            // A dot's label shows its index plus one.
            Assert.Equal("3", dots[2].GetComponentInChildren<Text>().text);

            // A drag that starts at a dot other than the current one reaches nothing.
            HostInput.Drag("Dot1", 200, 100, 200, 200);
            Host.RunFrames(8);
            Assert.Empty(reached);
            // A drag from the current dot that ends away from the next dot counts one failure and
            // keeps the current index at 0.
            HostInput.Drag("Dot0", 100, 100, 100, -50);
            Host.RunFrames(8);
            Assert.Equal((0, 1), (Dot.currentIndex, fails));
            // Both drags are queued before any frame runs. The dots are still reached in order,
            // and each DragSuccess reports the index of the dot reached.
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
            // The surface paints into the texture it is given, so the test reads the results back
            // from mask. The pixel index is y * 32 + x.
            surface.Initialize(32, 32, mask);
            // the 32 x 32 surface sits at the centre of the 1024 x 768 screen: pixel (x, y) is at (496 + x, 368 + y)
            HostInput.Drag("Canvas/Surface", 498, 370, 520, 370);
            Host.RunFrames(8);
            Color32[] pixels = mask.GetPixels32();
            // Screen x 498 to 520 on row 370 is pixels 2 to 24 on row 2. The black pixel (10, 2)
            // is kept, and row 3 stays white, so the line is one pixel thick.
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
            // Column 2 is a black wall across all five rows.
            for (int y = 0; y < 5; y++) pixels[y * 5 + 2] = black;
            TextureUtilities.FloodFill(0, 0, 5, 5, white, red, ref pixels);
            // Only columns 0 and 1 fill, 10 pixels in all, and column 3 (index 3) stays white.
            Assert.Equal(10, pixels.Count(p => p.Equals(red)));
            Assert.True(pixels[3].Equals(white) && pixels[2].Equals(black));
            // A fill whose target and replacement colours match changes nothing.
            TextureUtilities.FloodFill(0, 0, 5, 5, red, red, ref pixels);
            Assert.Equal(10, pixels.Count(p => p.Equals(red)));

            Color32[] single = Solid(9, black);
            single[4] = white;
            // In a 3 x 3 image the centre (1, 1) is index 4. It is filled alone, since every
            // neighbour is black.
            TextureUtilities.FloodFill(1, 1, 3, 3, white, red, ref single);
            Assert.True(single[4].Equals(red));
        }
    }
}
