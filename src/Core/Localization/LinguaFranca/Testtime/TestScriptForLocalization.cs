/*
 * Sample with two public strings tagged with the same key "yes" and duplicates allowed, beside two
 * untagged strings that default to "no".
 */
using Core.Localization.LinguaFranca.Runtime;
using UnityEngine;

namespace Core.Localization.LinguaFranca.Testtime
{
    public class TestScriptForLocalization : MonoBehaviour
    {
        [Translation(key:"yes", allowDuplicatedkey: true)]
        public string localizedFieldYes;
    
        /// <summary>
        /// A field despite its name, sharing the key of the field above.
        /// </summary>
        [Translation(key: "yes", allowDuplicatedkey: true)]
        public string localizedPropertyYes;
        
        public string nonLocalizedWordNo = "no";
        public string nonLocalizedPropertyNo = "no";
    }
}
