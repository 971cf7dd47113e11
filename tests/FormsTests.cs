// Forms: BasicForm hands the typed fields to its submit event by key, as the scene wires it.
using System.Collections.Generic;
using System.Reflection;
using CYDAVIK.Forms.V1;
using UnityEngine;
using UnityEngine.UI;
using UnityStandIn;
using Xunit;

namespace Tests
{
    public class FormsTests
    {
        static void SetField(object target, string name, object value)
        {
            target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
        }

        [Fact]
        public void BasicFormSubmitsTheTypedFieldsByKey()
        {
            Engine.Empty();
            Transform canvas = new GameObject("Canvas", typeof(RectTransform)).AddComponent<Canvas>().transform;
            BasicForm form = canvas.gameObject.AddComponent<BasicForm>();
            var fields = new List<InputFieldContainer>();
            foreach (string key in new[] { "email", "password" })
            {
                var container = new InputFieldContainer();
                var input = new GameObject(key, typeof(RectTransform)).AddComponent<InputField>();
                input.transform.SetParent(canvas, false);
                SetField(container, "m_key", key);
                SetField(container, "m_value", input);
                fields.Add(container);
            }
            var submitted = new List<Dictionary<string, string>>();
            var onSubmit = new UnityDictionaryEvent();
            onSubmit.AddListener(submitted.Add);
            SetField(form, "m_formFields", fields);
            SetField(form, "m_onSubmit", onSubmit);
            var submit = new GameObject("submit", typeof(RectTransform)).AddComponent<Button>();
            submit.transform.SetParent(canvas, false);
            submit.onClick.AddListener(form.SubmitData);

            HostInput.Type("email", "kid@test.example");
            HostInput.Type("password", "secret");
            HostInput.Tap("submit");
            Host.RunFrames(10);
            Assert.Single(submitted);
            Assert.Equal(new Dictionary<string, string> { { "email", "kid@test.example" }, { "password", "secret" } }, submitted[0]);
        }
    }
}
