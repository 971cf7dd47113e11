// The native login scene stand-in ("LoginPage"): LoginPageController with a landscape (tablet) and a portrait
// (phone) login form (email and password fields, the login button submitting the BasicForm to LoginModule,
// the error text, the links), the forgot-password dialog, the sent, offline and unsupported-account dialogs,
// and the parent gate (code words, digit buttons, its Hide animation event) and swipe gate (swipe area, pulsing
// arrow, close button, its Activate and Hide animation events) of each layout, with the scene's swipe detector.
using BribeRex.Utility.V1;
using CYDAVIK.Forms.V1;
using CYDAVIK.WebServices.Authentication;
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
    public static partial class Scenes
    {
        [Scene("LoginPage")]
        static void LoginPage()
        {
            // The controller object also carries the swipe detector; every later Set targeting
            // "LoginPageController", and the SendMessage in the unsupported-account listener, go
            // to this one GameObject.
            GameObject controller = Scripts("LoginPageController", null, "BribeRex.Utility.V1.LoginPageController", "BribeRex.AgeGateSwipe.V1.SwipeManager");
            Transform canvas = Build.Obj("LoginCanvas", null, typeof(Canvas)).transform;
            // The sent dialog is built once before the loop because both layouts' forgot-password
            // panels share it as their m_successDialog, as does the controller's own field.
            BasicDialogController sent = Dialog("ForgotPasswordSent", canvas, "Email sent", "Check your email for a link to reset your password.", "OK");
            Set(controller, "LoginPageController", "m_forgotPasswordSentDialog", sent);
            Set(controller, "LoginPageController", "m_offline", Dialog("OfflineDialog", canvas, "You are offline", "Please check your network connection and try again.", "OK"));
            BasicDialogController unsupported = Dialog("UnsupportedAccountDialog", canvas, "Account not supported", "This account works in the learning app.", "Open");
            // A fresh ResultEvent replaces whatever m_done held. The listener ignores the result,
            // so any outcome, not only accept, sends OnUnsupportedAccount to every component on
            // the controller object.
            unsupported.m_done = new BasicDialogController.ResultEvent();
            unsupported.m_done.AddListener(result => controller.SendMessage("OnUnsupportedAccount"));
            Set(controller, "LoginPageController", "m_unsupportedAccount", unsupported);
            // Field names come from the layout string. For "Landscape", the loop fills
            // m_landscape, m_forgotPasswordLandscape, m_parentGateLandscape and
            // m_ageGateSwipeControllerLandscape. "Portrait" fills the matching Portrait fields.
            foreach (string layout in new[] { "Landscape", "Portrait" })
            {
                Set(controller, "LoginPageController", "m_" + layout.ToLowerInvariant(), LoginForm("Login" + layout, canvas, controller));
                GameObject forgot = Scripts("ForgotPassword" + layout, canvas, "BribeRex.Utility.V1.ForgotPasswordController");
                // The animator's panel is the Popup child holding the email field and buttons,
                // while its fade is a separate Image sibling under the same forgot-password
                // object.
                DialogAnimator animator = forgot.AddComponent<DialogAnimator>();
                Transform popup = Build.Obj("Popup", forgot.transform).transform;
                animator.m_panel = popup.gameObject;
                animator.m_fade = Build.Obj("Fade", forgot.transform, typeof(Image));
                Build.Add<InputField>("Email", popup);
                Build.Add<Text>("text-error", popup);
                Tapped(Build.Add<Button>("SendButton", popup).transform, forgot, "OnSend");
                Tapped(Build.Add<Button>("CloseButton", popup).transform, forgot, "OnClose");
                Set(forgot, "ForgotPasswordController", "m_successDialog", sent.gameObject);
                // It is deactivated only after its children and wiring exist, so the panel starts
                // hidden but complete.
                forgot.SetActive(false);
                Set(controller, "LoginPageController", "m_forgotPassword" + layout, forgot);
                Set(controller, "LoginPageController", "m_parentGate" + layout, ParentGate("ParentGate" + layout, canvas));
                GameObject swipe = Scripts("AgeGateSwipe" + layout, canvas, "BribeRex.AgeGateSwipe.V1.AgeGateSwipeController");
                swipe.AddComponent<Animator>();
                // Activate runs 0.5 s and ends in CloseDialog, and Hide runs 0.3 s and ends in
                // OnDialogHidden, matching the timings of the swipe gate built by type elsewhere.
                UnityStandIn.AnimationEvents.Add(swipe, "Activate", "CloseDialog", 0.5f);
                UnityStandIn.AnimationEvents.Add(swipe, "Hide", "OnDialogHidden", 0.3f);
                Build.Obj("SwipeArea", swipe.transform, typeof(Image));
                Scripts("Arrow", swipe.transform, "BribeRex.AgeGateSwipe.V1.AgeGateSwipeArrowController");
                Tapped(Build.Add<Button>("CloseButton", swipe.transform).transform, swipe, "CloseDialog");
                swipe.SetActive(false);
                // The controller field gets the AgeGateSwipeController component looked up by
                // name, unlike the forgot-password field, which gets the GameObject itself.
                Set(controller, "LoginPageController", "m_ageGateSwipeController" + layout, swipe.GetComponent("AgeGateSwipeController"));
            }
        }

        /// <summary>
        /// Control runs from LoginButton to BasicForm.SubmitData, through m_onSubmit, to
        /// LoginModule.OnDataEntered with the dictionary built from the containers added below.
        /// </summary>
        static LoginModule LoginForm(string name, Transform parent, GameObject controller)
        {
            GameObject go = Build.Obj(name, parent);
            LoginModule login = go.AddComponent<LoginModule>();
            BasicForm form = go.AddComponent<BasicForm>();
            login.m_invalidCredsText = Build.Add<Text>("InvalidCredentials", go.transform);
            login.m_inputBlocker = Build.Obj("InputBlocker", go.transform);
            UnityDictionaryEvent submit = new UnityDictionaryEvent();
            submit.AddListener(login.OnDataEntered);
            Field(form, "m_onSubmit", submit);
            // The form's private field list is read and appended to in place. If BasicForm has not
            // created the list yet, the cast yields null and the first Add throws.
            var fields = (System.Collections.Generic.List<InputFieldContainer>)typeof(BasicForm).GetField("m_formFields", Private).GetValue(form);
            foreach (string key in new[] { "username", "password" })
            {
                InputFieldContainer container = new InputFieldContainer();
                Field(container, "m_key", key);
                // The dictionary keys are "username" and "password", while the objects are named
                // "Email" and "Password".
                Field(container, "m_value", Build.Add<InputField>(key == "username" ? "Email" : "Password", go.transform));
                fields.Add(container);
            }
            Build.Add<Button>("LoginButton", go.transform).onClick.AddListener(form.SubmitData);
            // Each link gets a button named link + "Button" that targets the login controller, not
            // the form. For example, "ForgotPassword" gives ForgotPasswordButton calling
            // OnForgotPassword.
            foreach (string link in new[] { "ForgotPassword", "Back", "LearnMore", "TermsAndConditions", "PrivacyPolicy", "CustomerSupport" })
                Tapped(Build.Add<Button>(link + "Button", go.transform).transform, controller, "On" + link);
            return login;
        }

        /// <summary>The parent gate: its code and input texts, a button per digit, clear and close, and the Hide
        /// animation that ends in OnParentGateHidden.</summary>
        static Component ParentGate(string name, Transform parent)
        {
            GameObject gate = Scripts(name, parent, "BribeRex.Scene.V1.ParentGateCodeController");
            gate.AddComponent<Animator>();
            UnityStandIn.AnimationEvents.Add(gate, "Hide", "OnParentGateHidden", 0.3f);
            Build.Add<Text>("CodeText", gate.transform);
            Build.Add<Text>("InputText", gate.transform);
            // The ten buttons Number0 to Number9 each pass their own digit to OnNumber. The value
            // of i is read when Tapped is called, so no closure shares it.
            for (int i = 0; i < 10; i++) Tapped(Build.Add<Button>("Number" + i, gate.transform).transform, gate, "OnNumber", i);
            Tapped(Build.Add<Button>("ClearButton", gate.transform).transform, gate, "OnClearInput");
            Tapped(Build.Add<Button>("CloseButton", gate.transform).transform, gate, "OnClose");
            gate.SetActive(false);
            return gate.GetComponent("ParentGateCodeController");
        }

        /// <summary>
        /// These flags match instance fields of any visibility. Static fields are not found.
        /// </summary>
        const System.Reflection.BindingFlags Private = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public;

        static void Field(object target, string name, object value)
        {
            // The lookup uses the object's runtime type, so private fields declared on a base
            // class are not found. A missing name makes GetField return null, and SetValue then
            // throws.
            target.GetType().GetField(name, Private).SetValue(target, value);
        }
    }
}
