// The TestLFHandler test scene stand-in (loaded by AndroidPathTest's "to locale"): the localization test
// scripts, their serialized texts filled by the builder.
using Core.Localization.LinguaFranca.Testtime;
using UnityEngine;

namespace Player
{
    public static partial class Scenes
    {
        [Scene("TestLFHandler")]
        static void TestLFHandler()
        {
            Build.Obj("TestLFHandler", Build.Obj("Canvas", null, typeof(Canvas)).transform, typeof(TestLanguageGui), typeof(TestScriptForLocalization),
                typeof(TestScriptForLocalizationWIndows), typeof(LocalizationExampleClass), typeof(LocalizationExampleClassDerived));
        }
    }
}
