/*
 * Asks the TranslationManager singleton to resend translations each time the object is enabled,
 * skipping only the first enable when skipFirst starts true.
 */
using UnityEngine;

namespace Core.Localization.LinguaFranca.Runtime
{
    public class RunTranslateOnEnable : MonoBehaviour
    {
        [SerializeField] private bool skipFirst = true;
        
        private void OnEnable()
        {
            if (!skipFirst)
            {
                TranslationManager.instance.SendTranslationMessage();
            }

            skipFirst = false;
        }
    }
}
