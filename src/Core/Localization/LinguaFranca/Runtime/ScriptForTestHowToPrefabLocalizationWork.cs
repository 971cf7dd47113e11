/*
 * Sample components that tag Text references and strings with TranslationKeyIsValueInInspector
 * across public, serialized private, protected and inherited fields.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Core.Localization.LinguaFranca.Runtime
{
    public class ScriptForTestHowToPrefabLocalizationWork : MonoBehaviour
    {
        /// <summary>
        /// Public fields are serialized by Unity without needing SerializeField.
        /// </summary>
        [TranslationKeyIsValueInInspector]
        public Text notNullText_yes;
       
        [SerializeField]
        [TranslationKeyIsValueInInspector]
        Text notNullText_no;
           
        [SerializeField]
        [TranslationKeyIsValueInInspector]
        Text nullText;

        
        [TranslationKeyIsValueInInspector]
        public string testPublicValue = "testPublicValue_hardcode_in_code_and_not_changed_in_inspector";
        
        /// <summary>
        /// Context_1 is passed as the attribute's context argument.
        /// </summary>
        [TranslationKeyIsValueInInspector(context: "Context_1")]
        public string testPublicValueWithContext = "testPublicValue_hardcode_in_code_and_not_changed_in_inspector_context";
        
        [SerializeField]
        [TranslationKeyIsValueInInspector]
        string testProtectedValue = "testProtectedValue_hardcode_in_code_and_not_changed_in_inspector";

        [SerializeField]
        [TranslationKeyIsValueInInspector]
        string testPrivateValue = "testPrivateValue_in_inspector_in_code_and_not_changed_in_inspector";

        /// <summary>
        /// This field and testPrivateValue777 share the default "private_test_1", and
        /// testPrivateValue444 in the derived class repeats it, giving duplicate values.
        /// </summary>
        [SerializeField]
        [TranslationKeyIsValueInInspector]
        string testPrivateValue333 = "private_test_1";
        
        [TranslationKeyIsValueInInspector]
        [SerializeField]
        protected string testPrivateValue777 = "private_test_1";
        
        
    }
    
    /// <summary>
    /// Type.GetFields does not return private fields declared on base classes, so finding the base
    /// class's private fields from this type takes a walk up the hierarchy like
    /// GetFieldInfosIncludingBaseClasses.
    /// </summary>
    public class ScriptForTestHowToPrefabLocalizationWorkDerived:ScriptForTestHowToPrefabLocalizationWork
    { 
        [TranslationKeyIsValueInInspector] 
        public Text textInDerived;
        
       [TranslationKeyIsValueInInspector]
       public string testPublicValueInDerived = "derived__hardcode_in_code_and_not_changed_in_inspector";
       
       [TranslationKeyIsValueInInspector]
       [SerializeField]
       protected string testPrivateValue444 = "private_test_1";
    }
}
