/*
 * Sample with four Text references tagged with TranslationKeyIsValueInInspector: one public field
 * and three serialized non-public fields covering protected and private access.
 */
using Core.Localization.LinguaFranca.Runtime;
using UnityEngine;
using UnityEngine.UI;

namespace Core.Localization.LinguaFranca.Testtime
{
    public class TestScriptForLocalizationWIndows : MonoBehaviour
    {
        [TranslationKeyIsValueInInspector]
        public Text button_1;
        
        [SerializeField]
        [TranslationKeyIsValueInInspector]
        protected Text button_2;
        
        [SerializeField]
        [TranslationKeyIsValueInInspector]
        Text message;

        [SerializeField]
        [TranslationKeyIsValueInInspector]
        Text duplicated_message;
    }
}
