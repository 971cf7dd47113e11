// The UI toolkit (CYDAVIK.Core.V1.UI and the pointer helpers): drag and drop, the scroll lists, the rotation
// gizmo, the EasyTouch-driven scrolling, pointer taps and holds, driven by the host's taps and drags; the UI
// layer's modals, the canvas scale direction a scene load asks for, MyButton's signals.
using System;
using System.Collections.Generic;
using System.Linq;
using CYDAVIK.Core.Synapse.V1;
using CYDAVIK.Core.V1.UI;
using CYDAVIK.Puzzles.V1.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityStandIn;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Each fact builds its own scene from an empty engine, drives it through HostInput taps, drags
    /// and keys, advances the host by frames or seconds, and then checks counters, transforms, the
    /// rendered screen text or Host.Lines.
    /// </summary>
    public class ToolkitTests
    {
        /// <summary>An empty engine with an EventSystem and an overlay canvas (world units are screen pixels).</summary>
        static Transform Canvas()
        {
            Engine.Empty();
            // Pointer events raised by HostInput are routed through an EventSystem, so every
            // canvas built here gets one before any UI is tapped or dragged.
            new GameObject("EventSystem").AddComponent<EventSystem>();
            return new GameObject("Canvas", typeof(RectTransform), typeof(Canvas)).transform;
        }

        /// <summary>
        /// Builds a UI child at an anchored position with the given components; the object stays
        /// inactive until the position and every component are set, so the components' Awake and
        /// OnEnable run only once, on a finished object.
        /// </summary>
        static GameObject Ui(string name, Transform parent, float x, float y, params Type[] components)
        {
            GameObject go = new GameObject(name, typeof(RectTransform));
            go.SetActive(false);
            // Passing false keeps local values, so the anchored position below is measured from
            // the parent's anchor rather than from world space.
            go.transform.SetParent(parent, false);
            ((RectTransform)go.transform).anchoredPosition = new Vector2(x, y);
            foreach (Type t in components) go.AddComponent(t);
            go.SetActive(true);
            return go;
        }

        [Fact]
        public void DraggedItemsDropOnTheirTargetAndFailElsewhere()
        {
            Transform canvas = Canvas();
            GameObject target = Ui("Target", canvas, 300, 0, typeof(Image));
            DragItem item = Ui("Item", canvas, -300, 0, typeof(Image), typeof(DragItem)).GetComponent<DragItem>();
            item.Initialize(target, null);
            int ok = 0, fail = 0;
            item.DropSuccess += e => ok++;
            item.DropFail += e => fail++;
            // With the canvas centred on screen point (512, 384), the item's anchored x of -300
            // lies at 212 and the target's 300 at 812, so this drag carries the item from its
            // centre onto the target's centre.
            HostInput.Drag("Canvas/Item", 212, 384, 812, 384);
            Host.RunFrames(9);
            Assert.Equal((1, 0), (ok, fail));
            // The dropped item stays where it was released, within 50 pixels of the target's
            // centre at 812.
            Assert.InRange(item.transform.position.x, 762f, 862f);
            // The release point (512, 700) is above both images, so the same item now fails its
            // drop and the success count stays at 1.
            HostInput.Drag("Canvas/Item", 812, 384, 512, 700);
            Host.RunFrames(9);
            Assert.Equal((1, 1), (ok, fail));

            // A mesh piece is dropped through the camera's physics raycaster onto the zone's collider.
            GameObject cam = new GameObject("Main Camera", typeof(Camera), typeof(PhysicsRaycaster));
            // The camera stands ten units in front of the zero plane, so the zone's collider lies
            // in the raycaster's view.
            cam.transform.position = new Vector3(0, 0, -10);
            // Two corner vertices are enough for RecalculateBounds to give the collider a 2 by 2
            // extent around its centre.
            Mesh quad = new Mesh { vertices = new[] { new Vector3(-1, -1, 0), new Vector3(1, 1, 0) } };
            quad.RecalculateBounds();
            GameObject zone = new GameObject("Zone", typeof(MeshCollider));
            zone.transform.position = new Vector3(3, 0, 0);
            zone.GetComponent<MeshCollider>().sharedMesh = quad;
            DragMesh piece = new GameObject("Piece", typeof(MeshRenderer), typeof(MeshFilter), typeof(DragMesh)).GetComponent<DragMesh>();
            piece.Initialize(zone, null);
            piece.DropSuccess += e => ok++;
            piece.DropFail += e => fail++;
            // The zone's centre in screen pixels becomes the release point, so the physics
            // raycaster hits the zone's collider there.
            Vector3 onZone = cam.GetComponent<Camera>().WorldToScreenPoint(zone.transform.position);
            HostInput.Drag("Piece", 100, 384, onZone.x, onZone.y);
            Host.RunFrames(9);
            Assert.Equal((2, 1), (ok, fail));
            // Releasing at (100, 700) misses the zone, so the piece counts as a failure, which
            // takes the shared fail counter to 2.
            HostInput.Drag("Piece", 100, 384, 100, 700);
            Host.RunFrames(9);
            Assert.Equal((2, 2), (ok, fail));
        }

        /// <summary>
        /// Builds an inactive list with a Content child of evenly spaced items, adds the list
        /// component and sets its content property by reflection before activating, so the
        /// component has its content when it first runs and both list types can share this helper.
        /// </summary>
        static T List<T>(Transform canvas, out RectTransform content, int items = 3) where T : Component
        {
            GameObject list = new GameObject("List", typeof(RectTransform), typeof(Image));
            list.SetActive(false);
            list.transform.SetParent(canvas, false);
            content = Ui("Content", list.transform, 0, 0).GetComponent<RectTransform>();
            // Items sit 200 pixels apart on x, so three items stand at 0, 200 and 400.
            for (int i = 0; i < items; i++) Ui("Item" + i, content, i * 200, 0);
            T component = list.AddComponent<T>();
            typeof(T).GetProperty("content").SetValue(component, content);
            list.SetActive(true);
            return component;
        }

        [Fact]
        public void ScrollListStopsAtItsEndsWhenClampedAndWrapsWhenInfinite()
        {
            Transform canvas = Canvas();
            RectTransform content;
            NavigationScrollList list = List<NavigationScrollList>(canvas, out content);
            Button prev = Ui("Prev", canvas, -400, -300, typeof(Image), typeof(Button)).GetComponent<Button>();
            Button next = Ui("Next", canvas, 400, -300, typeof(Image), typeof(Button)).GetComponent<Button>();
            Button select = Ui("Select", canvas, 0, -300, typeof(Image), typeof(Button)).GetComponent<Button>();
            list.Initialize(NavigationScrollList.NavigationMode.CLAMPED, NavigationScrollList.Orientation.HORIZONTAL, prev, next, select, 0);
            int nexts = 0, selects = 0;
            var changes = new List<int>();
            list.onNext.AddListener(() => nexts++);
            list.onSelect.AddListener(() => selects++);
            list.onChangeSelection.AddListener(changes.Add);
            Host.RunFrames(2);
            // In clamped mode the third Next tap leaves the selection at 2, but onNext is still
            // raised for it, which is why three nexts are counted.
            foreach (string tap in new[] { "Next", "Next", "Next", "Select" }) { HostInput.Tap("Canvas/" + tap); Host.RunFrames(3); }
            Assert.Equal((2, 3, 1), (list.itemSelectedIndex, nexts, selects));
            // The asserted offsets fit content x = 50 − 200 × index; here 50 − 400 = −350.
            Assert.Equal(-350f, content.anchoredPosition.x, 3);

            // The mode is changed on a live list, so the next tap past the last item wraps round.
            list.navigationMode = NavigationScrollList.NavigationMode.INFINITE;
            HostInput.Tap("Canvas/Next");
            Host.RunFrames(3);
            Assert.Equal(0, list.itemSelectedIndex);
            // Wrapping from index 2 to 0 gives 50 − 0 = 50.
            Assert.Equal(50f, content.anchoredPosition.x, 3);
            HostInput.Tap("Canvas/Prev");
            Host.RunFrames(3);
            Assert.Equal(2, list.itemSelectedIndex);
            // Only real changes are reported: the clamped third Next added no entry, so the
            // sequence is 1, 2, then the wrap to 0 and back to 2.
            Assert.Equal(new[] { 1, 2, 0, 2 }, changes);

            // Removing the selected item selects the one that takes its place.
            list.RemoveItem(content.Find("Item2") as RectTransform);
            // Item2 was the last of three, so after its removal index 1 is selected and two
            // children remain.
            Assert.Equal(("Item1", 1, 2), (list.itemSelected.name, list.itemSelectedIndex, content.childCount));
            // 50 − 200 × 1 gives −150 for the new selection.
            Assert.Equal(-150f, content.anchoredPosition.x, 3);
            // Removing one by its index takes it out of the content too.
            list.RemoveItem(0);
            // Removing Item0 leaves Item1 alone in the content at index 0.
            Assert.Equal((0, 1), (list.itemSelectedIndex, content.childCount));
            // One added before the selected item stands before it in the content too.
            RectTransform head = Ui("Head", canvas, 0, 0).GetComponent<RectTransform>();
            list.AddItemAtPosition(head, 0);
            // The new head takes sibling index 0 and the selected index moves from 0 to 1, so the
            // same item stays selected.
            Assert.Equal((0, 1), (head.GetSiblingIndex(), list.itemSelectedIndex));
            // A button given while the list is disabled steps once a tap when it is enabled again.
            list.enabled = false;
            list.previousButton = prev;
            list.enabled = true;
            HostInput.Tap("Canvas/Prev");
            Host.RunFrames(3);
            // The list now holds two items in infinite mode, so one step from 1 gives 0, while a
            // button hooked up twice would step 1 to 0 and wrap back to 1.
            Assert.Equal(0, list.itemSelectedIndex);

            // A list that starts empty steps with no error and selects an item added later.
            RectTransform lateContent;
            // A count of zero builds a Content object with no items at all.
            NavigationScrollList late = List<NavigationScrollList>(canvas, out lateContent, 0);
            Host.RunFrames(3);
            late.PreviousButtonClicked();
            late.AddItem(Ui("Late", canvas, 0, 0).GetComponent<RectTransform>());
            late.PreviousButtonClicked();
            // Stepping before and after the first item is added raises no exception, and the added
            // item becomes the selection.
            Assert.Equal(("Late", 0), (late.itemSelected.name, Host.ExceptionCount));
        }

        [Fact]
        public void SwipableListTurnsOnASwipeAndSelectsOnATap()
        {
            Transform canvas = Canvas();
            RectTransform content;
            NavigationSwipableScrollList list = List<NavigationSwipableScrollList>(canvas, out content);
            Button prev = Ui("Prev", canvas, -400, -300, typeof(Image), typeof(Button)).GetComponent<Button>();
            Button next = Ui("Next", canvas, 400, -300, typeof(Image), typeof(Button)).GetComponent<Button>();
            list.Initialize(NavigationSwipableScrollList.NavigationMode.CLAMPED, NavigationSwipableScrollList.Orientation.HORIZONTAL, prev, next, 0);
            // After each turn the arrow buttons stay non-interactable for this many seconds.
            list.switchCooldown = 0.5f;
            int nexts = 0, previouses = 0, selects = 0;
            var changes = new List<int>();
            list.onChangeSelection.AddListener(changes.Add);
            list.onNext.AddListener(() => nexts++);
            list.onPrevious.AddListener(() => previouses++);
            list.onSelect.AddListener(() => selects++);
            // A rightward drag of 100 pixels counts as a swipe that moves the selection from 0 to
            // 1 and raises onNext.
            HostInput.Drag("Canvas/List", 500, 384, 600, 390);
            Host.RunFrames(8);
            Assert.Equal((1, 0, 1), (nexts, previouses, list.itemSelectedIndex));
            // The swipe starts the cooldown, during which the next button cannot be clicked.
            Assert.False(next.interactable);
            Host.RunSeconds(0.5f);
            Assert.True(next.interactable);
            // A leftward drag steps back to 0, and the tap that follows on the list raises
            // onSelect without changing the selection.
            HostInput.Drag("Canvas/List", 600, 384, 500, 384);
            HostInput.Tap("Canvas/List");
            Host.RunFrames(12);
            Assert.Equal((1, 1, 1, 0), (nexts, previouses, selects, list.itemSelectedIndex));
            // Only the two real moves, to 1 and back to 0, reach onChangeSelection.
            Assert.Equal(new[] { 1, 0 }, changes);

            // A list without its buttons turns on a swipe with no error.
            list.previousButton = list.nextButton = null;
            HostInput.Drag("Canvas/List", 500, 384, 600, 390);
            Host.RunFrames(8);
            // With both buttons null the swipe still steps from 0 to 1, and no exception is
            // logged.
            Assert.Equal((2, 1, 0), (nexts, list.itemSelectedIndex, Host.ExceptionCount));

            // Removals, an insertion and a button given while disabled, as on the other list.
            list.RemoveItem(content.Find("Item1") as RectTransform);
            // Removing the selected Item1 moves Item2 into index 1, so it becomes the selection.
            Assert.Equal(("Item2", 1), (list.itemSelected.name, list.itemSelectedIndex));
            list.RemoveItem(0);
            Assert.Equal((0, 1), (list.itemSelectedIndex, content.childCount));
            RectTransform head = Ui("Head", canvas, 0, 0).GetComponent<RectTransform>();
            list.AddItemAtPosition(head, 0);
            // As on the other list, an insertion ahead of the selection moves the selected index
            // from 0 to 1.
            Assert.Equal((0, 1), (head.GetSiblingIndex(), list.itemSelectedIndex));
            list.enabled = false;
            list.previousButton = prev;
            list.enabled = true;
            // Invoking the click directly needs no input frames; previouses going from 1 to 2
            // shows that the button re-added while disabled has exactly one listener.
            prev.onClick.Invoke();
            Assert.Equal((2, 0), (previouses, list.itemSelectedIndex));

            // A list that starts empty steps with no error and selects an item added later.
            RectTransform lateContent;
            NavigationSwipableScrollList late = List<NavigationSwipableScrollList>(canvas, out lateContent, 0);
            Host.RunFrames(3);
            late.PreviousButtonClicked();
            late.AddItem(Ui("Late", canvas, 0, 0).GetComponent<RectTransform>());
            late.PreviousButtonClicked();
            // An empty swipable list also steps without error and later selects the first item
            // added.
            Assert.Equal(("Late", 0), (late.itemSelected.name, Host.ExceptionCount));
        }

        [Fact]
        public void GizmoMovesFromItsCentreAndRotatesFromOutsideIt()
        {
            Transform canvas = Canvas();
            Camera cam = new GameObject("Main Camera", typeof(Camera)).GetComponent<Camera>();
            cam.tag = "MainCamera";
            // An orthographic size of 384 gives a view half-height of 384 units, one unit per
            // pixel on the 768-pixel-high screen these drags assume.
            cam.orthographic = true;
            cam.orthographicSize = 384;
            cam.transform.position = new Vector3(0, 0, -10);
            canvas.GetComponent<Canvas>().worldCamera = cam;
            // With the camera at z −10 and a plane distance of 10, the camera-space canvas lies on
            // the z = 0 plane.
            canvas.GetComponent<Canvas>().planeDistance = 10;
            canvas.GetComponent<Canvas>().renderMode = RenderMode.ScreenSpaceCamera;
            RectTransform piece = Ui("Piece", canvas, 0, 0).GetComponent<RectTransform>();
            // The scenes and prefabs are registered before RotationGizmo.Create is called.
            Player.Scenes.RegisterAll();
            RotationGizmo gizmo = RotationGizmo.Create();
            // The gizmo is set onto the piece, the piece sits at the canvas centre, and the canvas
            // is screen point (512, 384).
            gizmo.Set(piece, canvas);
            string moves = "";
            gizmo.BeginMove += (g, e) => moves += "B";
            gizmo.EndMove += (g, e) => moves += "E";
            int rotations = 0;
            gizmo.RotationEnd += (g, t) => rotations++;
            Host.RunFrames(2);
            // The press lands 3 pixels right of and 1 above the centre, inside the gizmo's centre,
            // so it is a move: BeginMove and EndMove fire once each and no rotation ends.
            HostInput.Drag(gizmo.name, 515, 385, 600, 385);
            Host.RunFrames(9);
            Assert.Equal(("BE", 0), (moves, rotations));
            // After the move the gizmo and the piece stand at the same position.
            Assert.Equal(piece.position, gizmo.transform.position);

            // This press starts 30 pixels right of the centre, outside the centre, and the pointer
            // sweeps a quarter turn anticlockwise round it, so the drag rotates instead of moving.
            HostInput.Drag(gizmo.name, 542, 384, 512, 414);
            Host.RunFrames(9);
            Assert.Equal(("BE", 1), (moves, rotations));
            // The check allows a z angle from 50 to 80 degrees for that quarter-turn sweep.
            Assert.InRange(gizmo.transform.eulerAngles.z, 50f, 80f);
            Assert.False(Input.multiTouchEnabled);
        }

        [Fact]
        public void TestGizmoSceneTurnsItsImageAsItIsDraggedRound()
        {
            Engine.Start("TestGizmo");
            // The pointer starts 100 pixels left of the scene's centre and ends 100 pixels below
            // it, a quarter turn round the centre.
            HostInput.Drag("Canvas/Gizmo", 412, 384, 512, 284);
            Host.RunFrames(9);
            // A precision of 0 rounds the angle, so the image must end within half a degree of 85.
            Assert.Equal(85f, GameObject.Find("Canvas/Gizmo").transform.localEulerAngles.z, 0);
        }

        [Fact]
        public void SwipesScrollTheTargetWithinItsLimits()
        {
            Engine.Empty();
            ScrollableItem map = new GameObject("Map").AddComponent<ScrollableItem>();
            map.ItemScrollType = ScrollableItem.ScrollType.Horizontal;
            // Horizontal scrolling is bounded at 0.2 world units on the right.
            map.MaxHorizontalScrollLimit = 0.2f;
            // One frame lets the component run its start-up before the first swipe.
            Host.Frame();
            HostInput.Drag("Map", 300, 384, 700, 384);
            Host.RunFrames(8);
            // A 400-pixel rightward swipe would carry the map past its limit, so it stops at
            // exactly 0.2.
            Assert.Equal(0.2f, map.transform.position.x, 4);
            HostInput.Drag("Map", 700, 384, 600, 384);
            Host.RunFrames(8);
            // A 100-pixel leftward swipe moves the map by 6 × 2 / 30 = 0.4 units, from 0.2 to
            // −0.2.
            Assert.Equal(0.2f - 6 * 2f / 30f, map.transform.position.x, 4);
            // A horizontal scroll type leaves y unchanged.
            Assert.Equal(0f, map.transform.position.y);
            map.Initialize(); // a second call, as another script may make, adds no second handler
            HostInput.Drag("Map", 700, 384, 600, 384);
            Host.RunFrames(8);
            // The same swipe moves the map another 0.4 units, to 0.2 − 0.8 = −0.6; a second
            // handler would show up as a larger step.
            Assert.Equal(0.2f - 12 * 2f / 30f, map.transform.position.x, 4);
        }

        [Fact]
        public void PointerHandlerTellsATapFromAHold()
        {
            Transform canvas = Canvas();
            PointerEventHandler handler = Ui("Button", canvas, 0, 0, typeof(Image), typeof(PointerEventHandler)).GetComponent<PointerEventHandler>();
            string seen = "";
            handler.OnTapAction = () => seen += "tap ";
            handler.OnHoldAction = () => seen += "hold ";
            handler.OnPointerEnterAction = () => seen += "enter ";
            handler.OnPointerExitAction = () => seen += "exit ";
            HostInput.Tap("Canvas/Button");
            Host.RunFrames(3);
            // A tap raises enter, tap and exit in that order.
            Assert.Equal("enter tap exit ", seen);

            seen = "";
            var press = new PointerEventData(EventSystem.current);
            // Raising pointer down and up directly, with no pointer enter or exit, isolates the
            // press length.
            ExecuteEvents.Execute(handler.gameObject, press, ExecuteEvents.pointerDownHandler);
            Host.RunSeconds(0.6f);
            ExecuteEvents.Execute(handler.gameObject, press, ExecuteEvents.pointerUpHandler);
            // A press held 0.6 seconds counts as a hold alone, with no tap after it.
            Assert.Equal("hold ", seen);
        }

        /// <summary>
        /// Overrides the two slide animations to record their order; Setup writes the protected
        /// direction fields those overrides need.
        /// </summary>
        class SlideMenu : PopInMenu
        {
            public string moves = "";
            protected override void InFromLeft() { moves += "in "; }
            protected override void OutToRight() { moves += "out "; }
            public void Setup() { m_inDirection = Direction.IN_FROM_LEFT; m_outDirection = Direction.OUT_TO_RIGHT; }
        }

        [Fact]
        public void MenuClosesFromItsCloseButtonAndTextButtonSetsItsLabel()
        {
            Transform canvas = Canvas();
            GameObject menuObject = Ui("Menu", canvas, 0, 0);
            // The menu object stays inactive until the close button child and the menu component
            // are both in place.
            menuObject.SetActive(false);
            Ui("CloseButton", menuObject.transform, 0, 0, typeof(Image), typeof(Button));
            SlideMenu menu = menuObject.AddComponent<SlideMenu>();
            menuObject.SetActive(true);
            menu.Setup();
            menu.Show();
            HostInput.Tap("Canvas/Menu/CloseButton");
            Host.RunFrames(3);
            // Show slides in from the left and the close button slides out to the right, once
            // each.
            Assert.Equal("in out ", menu.moves);

            GameObject buttonObject = Ui("OK", canvas, 0, -200, typeof(Image), typeof(Button));
            // The Label child is added before TextButton and before activation, so the button's
            // text target is in place when it wakes.
            buttonObject.SetActive(false);
            Text label = Ui("Label", buttonObject.transform, 0, 0, typeof(Text)).GetComponent<Text>();
            TextButton button = buttonObject.AddComponent<TextButton>();
            buttonObject.SetActive(true);
            int clicks = 0;
            button.onClick.AddListener(() => clicks++);
            button.SetText("Accept");
            HostInput.Tap("Canvas/OK");
            Host.RunFrames(3);
            // SetText writes the child label, and the button's own onClick listeners still fire.
            Assert.Equal(("Accept", 1), (label.text, clicks));
        }
    
        [Fact]
        public void BasicModalsShowOnTheUiLayerAndCloseOnAcceptOrCancel()
        {
            Canvas();
            GameObject layerObject = new GameObject("Layer", typeof(RectTransform), typeof(Canvas));
            layerObject.SetActive(false);
            GameObject modalCanvas = Ui("ModalCanvas", layerObject.transform, 0, 0);
            UILayer layer = layerObject.AddComponent<UILayer>();
            // The layer's modal canvas is assigned by field name before the layer is activated.
            Player.Build.Set(layer, "m_modalCanvas", modalCanvas);
            layerObject.SetActive(true);
            // The layer is found from the scene, and its modal canvas starts hidden.
            Assert.Equal((layer, false), (UILayer.Find(), modalCanvas.activeSelf));
            Player.Scenes.RegisterAll();
            string seen = "";
            Func<string, BasicModal> create = title => BasicModal.Create(layer, new BasicModal.Parameters { m_title = title, m_message = "Sure?", m_acceptCallback = () => seen += title + " " });
            BasicModal save = create("Save");
            // The second argument delays the modal: at 0.3 seconds it is still transparent and the
            // modal canvas is off, and by 0.6 seconds it shows fully.
            layer.ShowModal(save, 0.5f);
            Host.RunSeconds(0.3f);
            Assert.Equal((0f, false), (save.GetComponent<CanvasGroup>().alpha, modalCanvas.activeSelf));
            Host.RunSeconds(0.3f);
            Assert.Equal((1f, true), (save.GetComponent<CanvasGroup>().alpha, modalCanvas.activeSelf));
            Assert.Contains("UILayer/ModalCanvas/Modal(Clone)/Title text=\"Save\"", HostInput.Screen());
            HostInput.Tap("UILayer/ModalCanvas/Modal(Clone)/AcceptButton");
            Host.RunFrames(3);
            // Accepting runs the callback with the modal's title, hides the modal canvas and
            // destroys the modal.
            Assert.Equal(("Save ", false), (seen, modalCanvas.activeSelf));
            Assert.Null(GameObject.Find("UILayer/ModalCanvas/Modal(Clone)"));

            // the modal canvas stays on until the last modal closes; the back key cancels the selected one
            BasicModal quit = create("Quit"), delete = create("Delete");
            layer.ShowModal(quit);
            layer.ShowModal(delete);
            // A cancel action assigned after ShowModal is still the one the back key runs.
            delete.Cancel = () => seen += "cancel ";
            HostInput.Key("Escape");
            Host.RunFrames(3);
            // Escape cancels Delete while Quit stays open, so the modal canvas stays on.
            Assert.Equal(("Save cancel ", true), (seen, modalCanvas.activeSelf));
            HostInput.Tap("UILayer/ModalCanvas/Modal(Clone)/AcceptButton");
            Host.RunFrames(3);
            // Quit is the only modal left, so its accept button is the one found at that path, and
            // closing it turns off the modal canvas.
            Assert.Equal(("Save cancel Quit ", false), (seen, modalCanvas.activeSelf));
        }

        [Fact]
        public void CanvasesMatchTheDirectionTheSceneLoadAskedFor()
        {
            Engine.Empty();
            GameObject canvas = new GameObject("Canvas", typeof(RectTransform), typeof(Canvas), typeof(CanvasScaler));
            canvas.SetActive(false);
            CanvasScaleDirectionModifier modifier = canvas.AddComponent<CanvasScaleDirectionModifier>();
            CanvasScaler scaler = canvas.GetComponent<CanvasScaler>();
            // A middle value makes each later change of match visible.
            scaler.matchWidthOrHeight = 0.5f;
            canvas.SetActive(true);
            // Enabling a modifier with no CanvasScaleDirection in the scene logs an error naming
            // that lookup.
            Assert.Contains(Host.Lines, l => l.Contains("CanvasScaleDirection.Find() returned null"));

            new GameObject("AppInit").AddComponent<CanvasScaleDirection>();
            var sent = new List<float>();
            foreach (string bar in new[] { "vertical", "default", "horizontal" })
            {
                Transmitter.instance.Send(new LoadSceneSC("Activity", new Dictionary<string, string> { { "bar_type", bar } }));
                canvas.SetActive(false);
                // Disabling and enabling again makes the modifier apply the direction the last
                // scene load asked for.
                canvas.SetActive(true);
                sent.Add(scaler.matchWidthOrHeight);
            }
            // In CanvasScaler a match of 1 follows the height and 0 the width: "vertical" and
            // "default" both give 1, "horizontal" gives 0.
            Assert.Equal(new[] { 1f, 1f, 0f }, sent);
            Transmitter.instance.Send(new LoadSceneSC("Other"));
            modifier.Refresh();
            // A load with no bar_type parameter leaves the last direction, HORIZONTAL, in place.
            Assert.Equal(CanvasScaleDirection.CanvasScaleDirectionEnum.HORIZONTAL, CanvasScaleDirection.Find().direction);
        }

        /// <summary>
        /// A subclass with no members, used to check how MyButton compares the type of the sender.
        /// </summary>
        class BigButton : MyButton { }

        [Fact]
        public void MyButtonSignalsItsTargetByMethodNameWithItselfOfTheRecordedType()
        {
            Transform canvas = Canvas();
            Door door = new GameObject("Door").AddComponent<Door>();
            MyButton button = Ui("Open", canvas, 0, 0, typeof(Image), typeof(Button), typeof(MyButton)).GetComponent<MyButton>();
            button.onPress.target = door.gameObject;
            button.onPress.method = "Open";
            BigButton big = Ui("Big", canvas, 0, -200, typeof(Image), typeof(Button), typeof(BigButton)).GetComponent<BigButton>();
            big.onPress.target = door.gameObject;
            big.onPress.method = "Close";
            foreach (string tap in new[] { "Canvas/Open", "Canvas/Big" }) { HostInput.Tap(tap); Host.RunFrames(3); }
            // The Open press reaches Door through its method name exactly once.
            Assert.Equal(1, Host.Lines.Count(l => l.Contains("Opening door...")));
            Assert.DoesNotContain(Host.Lines, l => l.Contains("Closing door..."));
            // The type recorded for the signal is matched exactly, so the subclass is refused with
            // this log line and Close never runs.
            Assert.Contains(Host.Lines, l => l.Contains("Incorrect parameter type, expected [MyButton], got [Tests.ToolkitTests+BigButton]"));
        }
    }
}
