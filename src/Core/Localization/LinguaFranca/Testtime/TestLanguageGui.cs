/*
 * Empty MonoBehaviour that adds no behaviour of its own.
 */
using Core.Localization.LinguaFranca.Runtime;
using UnityEngine;
using UnityEngine.UI;

namespace Core.Localization.LinguaFranca.Testtime
{
    public class TestLanguageGui : MonoBehaviour
    {
    }
}
