// Localization: the translation manager translating the example components' marked fields, properties and
// texts on a language change and again on a re-enable; the table lookup with context and its fallbacks.
using Core.Localization.LinguaFranca.Runtime;
using Core.Localization.LinguaFranca.Testtime;
using UnityEngine;
using UnityEngine.UI;
using UnityStandIn;
using Xunit;

namespace Tests
{
    public class LocalizationTests
    {
        [Fact]
        public void ALanguageChangeTranslatesMarkedMembersAndTextsAndBack()
        {
            Engine.Empty();
            GameObject screen = new GameObject("screen");
            // The window's button text starts as "yes" and the other components carry marked and
            // unmarked members, so one language change exercises texts, fields and properties
            // together.
            var window = screen.AddComponent<TestScriptForLocalizationWIndows>();
            window.button_1 = new GameObject("button_1").AddComponent<Text>();
            window.button_1.text = "yes";
            var script = screen.AddComponent<TestScriptForLocalization>();
            var example = screen.AddComponent<LocalizationExampleClassDerived>();
            // RunTranslateOnEnable makes a re-enable of `screen` translate again, which the second
            // half of the test relies on.
            screen.AddComponent<RunTranslateOnEnable>();

            TranslationManager.instance.currentLanguage = Language.zh_CN;
            // Setting the language translates the button text and the marked field, while the
            // unmarked nonLocalizedWordNo keeps "no".
            Assert.Equal(("是", "是", "no"), (window.button_1.text, script.localizedFieldYes, script.nonLocalizedWordNo));
            // The same word "File" gets two different translations through two contexts, and the
            // public static field is left as it was.
            Assert.Equal(("文件", "锉刀", "Public static field"), (example.localizedFieldFileContext_1, example.localizedFieldFileContext_2, LocalizationExampleClass.localizedField4));
            // Both properties keep their own names after the change.
            Assert.Equal(("publicPropertyDerived", "publicProperty"), (example.publicPropertyDerived, example.publicProperty));

            TranslationManager.instance.currentLanguage = Language.en_US;
            Assert.Equal(("yes", "yes"), (window.button_1.text, script.localizedFieldYes));

            // `late` is created while English is current and its field is reset to "yes" after the
            // switch, so only the off/on toggle of `screen` can translate it.
            var late = new GameObject("late").AddComponent<TestScriptForLocalization>();
            TranslationManager.instance.currentLanguage = Language.zh_CN;
            late.localizedFieldYes = "yes";
            screen.SetActive(false);
            screen.SetActive(true);
            Assert.Equal("是", late.localizedFieldYes);
            Assert.Equal(Language.zh_CN, NativeToLanguage.mapping["zhs"]);
            // Puts the shared manager back to English so tests that run after this one start from
            // it.
            TranslationManager.instance.currentLanguage = Language.en_US;
        }

        [Fact]
        public void LookupUsesTheContextAndFallsBackToEnglishThenTheKey()
        {
            Engine.Empty();
            TranslationManager.instance.currentLanguage = Language.zh_CN;
            TranslationInterpreter interpreter = TranslationInterpreter.instance;
            Assert.Equal("是", interpreter.LocalizeString("yes"));
            // "File" with the context "Menu|Open" finds the context entry, while "File" without a
            // context comes back unchanged.
            Assert.Equal("文件", interpreter.LocalizeString("File", "Menu|Open"));
            Assert.Equal("File", interpreter.LocalizeString("File"));
            // A key with no Chinese entry falls back to its English text, and a key found nowhere
            // comes back as itself.
            Assert.Equal("Localization example", interpreter.LocalizeString("class_localization_key"));
            Assert.Equal("missing key", interpreter.LocalizeString("missing key"));
            Assert.Null(interpreter.LocalizeString(null));
            // zh_TW has no entry for "yes", so the English word is returned.
            TranslationManager.instance.currentLanguage = Language.zh_TW;
            Assert.Equal("yes", interpreter.LocalizeString("yes"));
            TranslationManager.instance.currentLanguage = Language.en_US;
        }
    }
}
