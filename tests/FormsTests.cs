// Forms: BasicForm hands the typed fields to its submit event by key, as the scene wires it; MonoMVC's
// BindedObject binds a model to its view's children by name and their handlers by method name, takes drops on
// its slots; FormChildBuilder lays a model's children out between the view's markers by its strategy.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using CYDAVIK.Core.V1.Forms;
using CYDAVIK.Core.V1.Frameworks.MonoMVC;
using CYDAVIK.Core.V1.UI;
using CYDAVIK.Forms.V1;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityStandIn;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Each test builds its UI objects by hand on an empty engine and drives them through
    /// HostInput, which finds objects by name or path.
    /// </summary>
    public class FormsTests
    {
        /// <summary>
        /// Sets a private instance field by name through reflection; a wrong name makes GetField
        /// return null and SetValue throw.
        /// </summary>
        static void SetField(object target, string name, object value)
        {
            target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
        }

        [Fact]
        public void BasicFormSubmitsTheTypedFieldsByKey()
        {
            Engine.Empty();
            // The inputs and the submit button are placed under this canvas so HostInput finds
            // them by name.
            Transform canvas = new GameObject("Canvas", typeof(RectTransform)).AddComponent<Canvas>().transform;
            BasicForm form = canvas.gameObject.AddComponent<BasicForm>();
            var fields = new List<InputFieldContainer>();
            foreach (string key in new[] { "email", "password" })
            {
                var container = new InputFieldContainer();
                // Each input is named after its key, which is how the typing below reaches it.
                var input = new GameObject(key, typeof(RectTransform)).AddComponent<InputField>();
                input.transform.SetParent(canvas, false);
                // The container pairs the key the form submits under with its input.
                SetField(container, "m_key", key);
                SetField(container, "m_value", input);
                fields.Add(container);
            }
            var submitted = new List<Dictionary<string, string>>();
            var onSubmit = new UnityDictionaryEvent();
            // Every submission is recorded, so a second submit would show as a second entry.
            onSubmit.AddListener(submitted.Add);
            SetField(form, "m_formFields", fields);
            SetField(form, "m_onSubmit", onSubmit);
            var submit = new GameObject("submit", typeof(RectTransform)).AddComponent<Button>();
            submit.transform.SetParent(canvas, false);
            // Wired by hand, as the scene would wire it.
            submit.onClick.AddListener(form.SubmitData);

            HostInput.Type("email", "kid@test.example");
            HostInput.Type("password", "secret");
            HostInput.Tap("submit");
            Host.RunFrames(10);
            // One tap gives one submission holding both typed values under their keys.
            Assert.Single(submitted);
            Assert.Equal(new Dictionary<string, string> { { "email", "kid@test.example" }, { "password", "secret" } }, submitted[0]);
        }

        /// <summary>
        /// Model for the binding tests; the attributes map age to the child named age_slider and
        /// convert it through the slider convertor.
        /// </summary>
        class Pet : SerializableObject
        {
            public string title { get; set; }
            public bool tame { get; set; }
            [AlternativeFormObjectName("age_slider"), AlternativeFormTypeConvertor("slider")]
            public int age { get; set; }
        }

        /// <summary>
        /// Handlers are found by method name, __binded_handler_ then kind and child name, or by
        /// attribute; log records each call in order.
        /// </summary>
        class PetView : BindedObject
        {
            public string log = "";
            public Text title { get; set; }
            /// <summary>
            /// Reached from the button named feed_1, so the suffix after the name does not stop the
            /// match.
            /// </summary>
            void __binded_handler_button_feed() { log += "feed "; }
            /// <summary>
            /// Bound to the toggle named tame by the attribute, whatever the method is called.
            /// </summary>
            [BindedHandlerForToggle("tame")]
            public void Tame(bool on) { log += "tame=" + on + " "; }
            public void __binded_handler_field_nick(string text) { log += "nick=" + text + " "; }
            public void __binded_handler_drop_kennel(bool ok, Transform item) { log += "drop " + item.name + " "; }
        }

        /// <summary>
        /// Uses the slider strategy, which places built children in the view's ScrollRect.
        /// </summary>
        [AlternativeFormChildStrategy(typeof(SliderFormChildStartegy))]
        class ScrolledView : BindedObject { }

        /// <summary>
        /// Creates a UI object under a parent at an anchored position with the given components.
        /// </summary>
        static GameObject Ui(string name, Transform parent, float x, float y, params Type[] components)
        {
            GameObject go = new GameObject(name, typeof(RectTransform));
            go.transform.SetParent(parent, false);
            ((RectTransform)go.transform).anchoredPosition = new Vector2(x, y);
            foreach (Type t in components) go.AddComponent(t);
            return go;
        }

        /// <summary>The UI layer (its canvas seen by an orthographic camera, a world unit a screen pixel) that
        /// dragged items follow.</summary>
        static Transform Layer()
        {
            Engine.Empty();
            new GameObject("EventSystem").AddComponent<EventSystem>();
            Camera cam = new GameObject("Camera", typeof(Camera)).GetComponent<Camera>();
            cam.orthographic = true;
            // Half the 768-pixel screen height, so one world unit is one screen pixel.
            cam.orthographicSize = 384;
            // Camera at z -10 with a plane distance of 10 puts the canvas at z 0.
            cam.transform.position = new Vector3(0, 0, -10);
            GameObject layer = new GameObject("UILayer", typeof(RectTransform), typeof(Canvas));
            // The layer stays inactive until the modal canvas field is set, so UILayer already has
            // it when it becomes active.
            layer.SetActive(false);
            Canvas canvas = layer.GetComponent<Canvas>();
            canvas.renderMode = RenderMode.ScreenSpaceCamera;
            canvas.worldCamera = cam;
            canvas.planeDistance = 10;
            Player.Build.Set(layer.AddComponent<UILayer>(), "m_modalCanvas", Ui("ModalCanvas", layer.transform, 0, 0));
            layer.SetActive(true);
            return layer.transform;
        }

        [Fact]
        public void BindedObjectBindsTheModelAndHandlersByNameAndTakesDropsOnItsSlots()
        {
            Transform layer = Layer();
            GameObject form = Ui("Pet", layer, 0, 0);
            // The form is built inactive and activated once PetView is on it, so the view starts
            // with all its children present.
            form.SetActive(false);
            Text title = Ui("title", form.transform, 0, 300, typeof(Text)).GetComponent<Text>();
            Toggle tame = Ui("tame", form.transform, 0, 200, typeof(Image), typeof(Toggle)).GetComponent<Toggle>();
            Slider age = Ui("age_slider", form.transform, 0, 100, typeof(Slider)).GetComponent<Slider>();
            Ui("feed_1", form.transform, 0, 0, typeof(Image), typeof(Button));
            Ui("nick", form.transform, 0, -100, typeof(Image), typeof(InputField));
            Ui("kennel", form.transform, 300, -250, typeof(Image), typeof(DroppableItem));
            GameObject shelf = Ui("shelf", form.transform, -300, -250);
            Transform bone = Ui("bone", shelf.transform, 0, 0, typeof(Image), typeof(CanvasGroup), typeof(DraggableItem)).transform;
            PetView view = form.AddComponent<PetView>();
            form.SetActive(true);

            view.InitViewByModelObject(new Pet { title = "Rex", tame = true, age = 7 });
            // Model to view: text, toggle and slider filled by child name, age through age_slider;
            // the slider's max is 100.
            Assert.Equal(("Rex", true, 7f, 100f), (title.text, tame.isOn, age.value, age.maxValue));
            view.InitPropertyBySelfChildObject();
            // The view's own Text property is filled from the child of the same name.
            Assert.Same(title, view.title);
            view.SubcribeButons();
            view.SubcribeToggles();
            view.SubcribeFields();
            view.SubcribeDragDrop();
            // Tapping tame turns it off, so its handler logs False.
            foreach (string tap in new[] { "feed_1", "tame" }) { HostInput.Tap("UILayer/Pet/" + tap); Host.RunFrames(3); }
            HostInput.Type("UILayer/Pet/nick", "Rexy");
            Host.RunFrames(4);
            // Set directly on the slider, with no handler involved.
            age.value = 12;
            var back = new Pet();
            view.InitModelByViewObject(back);
            // View to model reads the changed toggle and slider back and keeps the title.
            Assert.Equal(("Rex", false, 12), (back.title, back.tame, back.age));

            // a drop off the slot puts the item back on its shelf, one on the empty slot moves it there
            HostInput.Drag("UILayer/Pet/shelf/bone", 212, 134, 100, 700);
            Host.RunFrames(9);
            Assert.Same(shelf.transform, bone.parent);
            // Screen coordinates on the 1024 by 768 screen: the shelf at (-300, -250) from centre
            // sits at (212, 134), the kennel at (300, -250) at (812, 134), and (100, 700) hits no
            // slot.
            HostInput.Drag("UILayer/Pet/shelf/bone", 212, 134, 812, 134);
            Host.RunFrames(9);
            Assert.Equal("feed tame=False nick=Rexy drop bone ", view.log);
            // After the drop the bone sits at the kennel's origin and takes raycasts again.
            Assert.Equal(("kennel", Vector3.zero, true), (bone.parent.name, bone.localPosition, bone.GetComponent<CanvasGroup>().blocksRaycasts));

            // with no handler for its buttons the form warns and names its class
            view.SubcribeButons(shelf.transform);
            // The warning carries the nested class's full runtime name, with '+' between the outer
            // and inner class.
            Assert.Contains(Host.Lines, l => l.Contains("Tests.FormsTests+PetView"));
        }

        [Fact]
        public void FormChildrenAreLaidOutInTheirOrderBetweenTheMarkersByTheViewsStrategy()
        {
            Transform layer = Layer();
            GameObject template = Ui("Template", layer, 0, 0);
            Ui("title", template.transform, 0, 0, typeof(Text));
            BindedObject litter = Ui("Litter", layer, 0, 0).AddComponent<BindedObject>();
            Ui("answer_first", litter.transform, 0, 200);
            // The markers, answer_first at y 200 and answer_last at y -200 inside Column at the
            // origin, bound the space the children fill.
            Ui("answer_last", Ui("Column", litter.transform, 0, 0).transform, 0, -200);
            var pets = new Pet();
            foreach (string name in new[] { "Ann", "Bob", "Cid" }) pets.Add(new Pet { title = name });
            var made = new List<PetView>();
            // Builds one PetView per child of the model from the template and reports each one as
            // it is made.
            FormChildBuilder.CreateAndAdjustChild(pets, litter, template, typeof(PetView), c => made.Add((PetView)c));
            Assert.Equal(new[] { "Ann", "Bob", "Cid" }, made.Select(v => v.title.text));
            // Three children spread evenly from one marker to the other: 200, 0 and -200.
            Assert.Equal(new[] { 200f, 0f, -200f }, made.Select(v => v.transform.localPosition.y));
            // formChildren keeps the creation order.
            Assert.Equal(made, litter.formChildren.Cast<PetView>());
            // Each view's id is its model child's key.
            Assert.Equal(pets.children.Keys, made.Select(v => v.id));
            litter.ClearChild();
            Host.Frame();
            // Destroyed children are gone after the frame; the two marker holders, answer_first
            // and Column, remain.
            Assert.Equal(2, litter.transform.childCount);

            var one = new Pet();
            one.Add(new Pet { title = "Dot" });
            made.Clear();
            FormChildBuilder.CreateAndAdjustChild(one, litter, template, typeof(PetView), c => made.Add((PetView)c));
            // A single child goes midway between the markers: (200 + -200) / 2 = 0.
            Assert.Equal(0f, made[0].transform.localPosition.y);

            // the slider strategy puts them in the view's scroll area
            ScrolledView scrolled = Ui("Scrolled", layer, 0, 0).AddComponent<ScrolledView>();
            ScrollRect scroll = Ui("Scroll", scrolled.transform, 0, 0, typeof(ScrollRect)).GetComponent<ScrollRect>();
            Ui("answer_first", scrolled.transform, -300, 0);
            Ui("answer_last", scrolled.transform, 300, 0);
            made.Clear();
            FormChildBuilder.CreateAndAdjustChild(pets, scrolled, template, typeof(PetView), c => made.Add((PetView)c));
            // With markers at x -300 and 300 the three children spread across x instead of y.
            Assert.Equal(new[] { -300f, 0f, 300f }, made.Select(v => v.transform.localPosition.x));
            // Each child is parented to the ScrollRect rather than to the view.
            Assert.All(made, v => Assert.Same(scroll.transform, v.transform.parent));
        }
    }
}
