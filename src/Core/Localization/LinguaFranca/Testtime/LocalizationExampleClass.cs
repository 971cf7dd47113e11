/*
 * Sample showing where Translation attributes can be applied: on the class, on fields and
 * auto-properties, on static and instance members of each access level, and with or without
 * SerializeField. It also covers context, a plural form and repeated keys. Untagged members sit
 * beside the tagged ones for contrast, and the derived class repeats the pattern to test inherited
 * members.
 */
using Core.Localization.LinguaFranca.Runtime;
using UnityEngine;

namespace Core.Localization.LinguaFranca.Testtime
{
    /// <summary>
    /// The attribute is applied to the class itself as well as to its members.
    /// </summary>
    [Translation("class_localization_key", allowDuplicatedkey: true)]
    public class LocalizationExampleClass : MonoBehaviour
    {
        /// <summary>
        /// Untagged members like this one are present so scans can be checked to skip them.
        /// </summary>
        string notLocalizedField1;

        [Translation("Name", allowDuplicatedkey: true)]
        string localizedFieldName;

        public string notLocalizedField2;
        
        /// <summary>
        /// The key holds a {0} placeholder, the same text is used as its context, and "posts" is
        /// given as the plural form.
        /// </summary>
        [Translation("You have {0} posts",
            context:"You have {0} posts",
            pluralForm: "posts", 
            allowDuplicatedkey: true)]
        public string localizedFieldPost;

        public int postNumber;

        [Translation("publicField", allowDuplicatedkey: true)]
        public string publicField;

        /// <summary>
        /// Declared public despite its name, so it is serialized with or without SerializeField.
        /// </summary>
        [SerializeField]
        [Translation("protectedField", allowDuplicatedkey: true)]
        public string protectedField;

        [SerializeField]
        [Translation("privateFiled", allowDuplicatedkey: true)]
        string privateFiled;

        /// <summary>
        /// Auto-properties test tagging on properties, and Unity does not serialize properties.
        /// </summary>
        string notLocalizedProperty1 { get; set; }
    
        [Translation("Message", allowDuplicatedkey: true)]
        string localizedPropertyMessage { get; set; }

        public string notLocalizedProperty2 { get; set; }
    
        [Translation("publicProperty", allowDuplicatedkey: true)]
        public string publicProperty { get; set; }

        [Translation("protectedProperty", allowDuplicatedkey: true)]
        [SerializeField]
        public string protectedProp { get; set; }
    
        [Translation("privateProperty", allowDuplicatedkey: true)]
        [SerializeField]
        string privateProp { get; set; }
        
        static string notLocalizedField3;

        /// <summary>
        /// Both fields use the key "File" with different contexts, so only the context tells the
        /// two entries apart.
        /// </summary>
        [Translation("File", context: "Menu|Open", allowDuplicatedkey: true)]
        public string localizedFieldFileContext_1;

        [Translation("File", context: "metal tool with a roughened surface", allowDuplicatedkey: true)]
        public string localizedFieldFileContext_2;

        public static string notLocalizedField4;

        /// <summary>
        /// Unity does not serialize static members, so their values are set only from code.
        /// </summary>
        [Translation("test_key_for_public_static_field_4", allowDuplicatedkey: true)]
        public static string localizedField4;
        
        static string notLocalizedProperty3 { get; set; }
    
        [Translation("test_key_for_private_static_property_3", allowDuplicatedkey: true)]
        static string localizedProperty3 { get; set; }
        
        [SerializeField] public static string notLocalizedProperty4 { get; set; }
    
        [Translation("test_key_for_public_static_property_4", allowDuplicatedkey: true)]
        public static string localizedProperty4 { get; set; }

        /// <summary>
        /// Two fields carry the same key, with duplicates allowed on both.
        /// </summary>
        [Translation("warning_for_this_key", allowDuplicatedkey: true)]
        string warningForFieldWithExistedLocalizationKey_1;

        [Translation("warning_for_this_key", allowDuplicatedkey: true)]
        string warningForFieldWithExistedLocalizationKey_2;
        
        /// <summary>
        /// The same duplicate-key pairing, this time on serialized private fields.
        /// </summary>
        [Translation("no_warning_for_this_key", allowDuplicatedkey: true)]
        [SerializeField] string noWarningForFieldWithExistedLocalizationKey_1;
        
        [Translation("no_warning_for_this_key", allowDuplicatedkey: true)]
        [SerializeField] string noWarningForFieldWithExistedLocalizationKey_2;
    }

    /// <summary>
    /// Adds one member per access level so that base-class and derived-class members can both be
    /// found.
    /// </summary>
    public class LocalizationExampleClassDerived : LocalizationExampleClass
    {
        [Translation("publicFieldDerived", allowDuplicatedkey: true)]
        public string publicFieldDerived;

        [SerializeField]
        [Translation("protectedFieldDerived", allowDuplicatedkey: true)]
        public string protectedFieldDerived;
        
        [Translation("privateFiledDerived", allowDuplicatedkey: true)]
        [SerializeField]
        string privateFiledDerived;
        
        [Translation("publicPropertyDerived", allowDuplicatedkey: true)]
        public string publicPropertyDerived { get; set; }
        
        [SerializeField]
        [Translation("protectedPropertyDerived", allowDuplicatedkey: true)]
        public string protectedPropertyDerived { get; set; }
        
        [Translation("privatePropertyDerived", allowDuplicatedkey: true)]
        [SerializeField] 
        string privatePropertyDerived { get; set; }
    }
}
