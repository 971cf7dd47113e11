/*
 * Reapplies fonts to FontInfo-tagged objects under a given GameObject, picking legacy Font or
 * TextMeshPro font assets by name from dictionaries held by FontHolder objects. Start builds the
 * holders: either one English and one foreign holder, or a single shared holder. The server-init
 * coroutine preloads them, and RestoreFonts binds the dictionaries on first use, then picks the
 * foreign or English set from the selected language code. For each object, IsFontInfoOk records in
 * shared flags whether the name is missing from the foreign set or from both sets, and
 * RestoreFontsOnPrefab reads those flags to fall back to English fonts or built-in Arial.
 */
namespace CYDAVIK.Fonts.V1
{
	using CYDAVIK.DalneTia.UserData;
	using CYDAVIK.Assets.V2;
	using System.Collections;
	using System.Collections.Generic;
	using TMPro;
	using UnityEngine;
	using UnityEngine.UI;

	public class RuntimeFontRestorer : MonoBehaviour, IUpdateAfterServerInit
	{
		#region Members
		/// <summary>
		/// These names also serve as the GameObject names that RestoreFonts refuses to process.
		/// </summary>
		private const string FOREIGN_FONTS_NAME = "ForeignFonts";
		private const string ENGLISH_FONTS_NAME = "EnglishFonts";
		private const string FOREIGN_FONTS_FOLDER = "Fonts";
		private const string ENGLISH_FONTS_FOLDER_IN_BUNDLES = "EnglishFonts";
		private const string ENGLISH_FONTS_FOLDER_IN_RESOURCES = "EnglishFonts";
		private const string ENG_LANG_CODE = "en";
		/// <summary>
		/// Keys into m_fontHolders; with a shared font set only ENG_FONT_KEY exists, and it holds
		/// the foreign-folder holder.
		/// </summary>
		private const int ENG_FONT_KEY = 0;
		private const int FOREIGN_FONT_KEY = 1;
		private const string ARIAL_FONT = "Arial";
		private Dictionary<string, Font> m_englishFonts = null;
		private Dictionary<string, Font> m_foreignFonts = null;
		private Dictionary<string, TMP_FontAsset> m_englisFontAssets = null;
		private Dictionary<string, TMP_FontAsset> m_foreignFontAssets = null;
		private Dictionary<int, FontHolder> m_fontHolders = null;
		private string m_selectedLanguageName = null;
		private GameObject m_targetPrefab = null;
		private Font m_arialFont = null;
		private bool m_isArialFontLoaded = false;
		/// <summary>
		/// Both flags are rewritten by IsFontInfoOk for the FontInfo currently being processed and
		/// read right after it; they carry no meaning from one object to the next.
		/// </summary>
		private bool m_isFontAbsentInAllDictionaries = false;
		private bool m_isNotFoundInNonEnglishDIctionary = false;
		private bool m_areDictionariesSet = false;
		private string m_pathToNoVariantFolder = null;
		#endregion

		#region Properties & Singeltone
		private static RuntimeFontRestorer m_instance = null;
		/// <summary>
		/// Set in Awake, so it is null until an instance has awoken, and a later instance
		/// overwrites it.
		/// </summary>
		public static RuntimeFontRestorer instance { get { return m_instance; } }
		#endregion

		public IEnumerator PrepareUpdateAfterServerInit()
		{
			yield break;
		}

		/// <summary>
		/// Returns 1 when the native language is "en" or all languages share one font set,
		/// otherwise 2.
		/// </summary>
		public int GetUpdatedElementAfterServerInitCount()
		{
			int count = 2;
			if (UserDataManager.instance.nativeUserLanguage == ENG_LANG_CODE || UserDataManager.instance.isSameFontsSetForAllLanguages)
			{
				count = 1;
			}

			return count;
		}

		/// <summary>
		/// resIndex 0 preloads the English-key holder and 1 the foreign-key holder. The coroutine
		/// waits only on a load it started itself; if the holder is already loading or loaded, it
		/// finishes at once.
		/// </summary>
		public IEnumerator WaitForResourcesUpdateAfterServerInit(int resIndex)
		{
			FontHolder aFontHolder = null;
			switch (resIndex)
			{
				case (0):
					if (m_fontHolders[ENG_FONT_KEY].m_isFontLoaded == false && m_fontHolders[ENG_FONT_KEY].m_isLoading == false)
					{
						m_fontHolders[ENG_FONT_KEY].PreloadFont();
						aFontHolder = m_fontHolders[ENG_FONT_KEY];
					}

					break;
				case (1):
					if (m_fontHolders[FOREIGN_FONT_KEY].m_isFontLoaded == false && m_fontHolders[FOREIGN_FONT_KEY].m_isLoading == false)
					{
						m_fontHolders[FOREIGN_FONT_KEY].PreloadFont();
						aFontHolder = m_fontHolders[FOREIGN_FONT_KEY];
					}

					break;
			}

			if (aFontHolder != null)
			{
				// Polls every 150 ms with no timeout until the holder clears m_isLoading.
				while (aFontHolder.m_isLoading == true)
				{
					yield return new WaitForSeconds(0.150f);
				}
			}
		}

		#region Class members
		public void RestoreFonts(GameObject prefabMainObj, string selectedLanguage = null, string nativeLanguage = null)
		{
			// Instantiated copies carry a "(Clone)" suffix; stripping it lets
			// "EnglishFonts(Clone)" match as well.
			string tempObjName = prefabMainObj.name.Replace("(Clone)", string.Empty);
			if (tempObjName == FOREIGN_FONTS_NAME || tempObjName == ENGLISH_FONTS_NAME)
			{
				return;
			}

			// Retried on every call until both legacy font dictionaries come back non-null;
			// m_fontHolders must already exist, so Start has to have run.
			if (m_areDictionariesSet == false)
			{
				SetDictionaries();
			}

			m_targetPrefab = prefabMainObj;

			SetLangNames(selectedLanguage, nativeLanguage);

			RestoreAllFonts();
		}

		/// <summary>
		/// With a shared font set, only one holder is built, from the foreign folder, under
		/// ENG_FONT_KEY, so English and foreign lookups both resolve to it.
		/// </summary>
		private void CreateFontHoldersDict()
		{
			m_fontHolders = new Dictionary<int, FontHolder>();
			if (UserDataManager.instance.isSameFontsSetForAllLanguages == false)
			{
				FontHolder foreignHolder = new FontHolder(FOREIGN_FONTS_NAME, FOREIGN_FONTS_FOLDER);
				m_fontHolders.Add(FOREIGN_FONT_KEY, foreignHolder);
				FontHolder engHolder = new FontHolder(ENGLISH_FONTS_NAME, ENGLISH_FONTS_FOLDER_IN_BUNDLES);
				m_fontHolders.Add(ENG_FONT_KEY, engHolder);
			}
			else 
			{
				FontHolder foreignHolder = new FontHolder(FOREIGN_FONTS_NAME, FOREIGN_FONTS_FOLDER);
				m_fontHolders.Add(ENG_FONT_KEY, foreignHolder);
			}
		}

		private void SetLangNames(string selectedLanguage = null, string nativeLanguage = null)
		{
			m_selectedLanguageName = UserDataManager.instance.selectedUserLanguage;
			// A non-empty explicit language overrides the user's stored selection.
			if (string.IsNullOrEmpty(selectedLanguage) == false)
			{
				m_selectedLanguageName = selectedLanguage;
			}
		}

		private void SetDictionaries()
		{
			int count = GetUpdatedElementAfterServerInitCount();
			m_englishFonts = m_fontHolders[ENG_FONT_KEY].fontsDict;
			m_englisFontAssets = m_fontHolders[ENG_FONT_KEY].fontAssetsDict;
			// With count 1, the foreign fields alias the English-key holder's dictionaries.
			if (count == 2)
			{
				m_foreignFonts = m_fontHolders[FOREIGN_FONT_KEY].fontsDict;
				m_foreignFontAssets = m_fontHolders[FOREIGN_FONT_KEY].fontAssetsDict;
			}
			else 
			{
				m_foreignFonts = m_fontHolders[ENG_FONT_KEY].fontsDict;
				m_foreignFontAssets = m_fontHolders[ENG_FONT_KEY].fontAssetsDict;
			}
			// Only the legacy Font dictionaries decide this flag.
			m_areDictionariesSet = m_englishFonts != null && m_foreignFonts != null;
		}

		private void RestoreAllFonts()
		{
			// Any code other than exactly "en", including null, takes the foreign path.
			if (m_selectedLanguageName != ENG_LANG_CODE)
			{
				RestoreForeignFonts();
			}
			else
			{
				RestoreEnglishFonts();
			}
		}

		private void RestoreForeignFonts()
		{
			// Falls back to ENG_FONT_KEY when only the shared holder exists; nothing is restored
			// until that holder reports m_isFontLoaded.
			int foreignKey = m_fontHolders != null && m_fontHolders.ContainsKey(FOREIGN_FONT_KEY) ? FOREIGN_FONT_KEY : ENG_FONT_KEY;
			if (m_fontHolders != null && m_fontHolders[foreignKey] != null && m_fontHolders[foreignKey].m_isFontLoaded == true)
			{
				RestoreFontsOnPrefab(m_targetPrefab, m_foreignFonts, m_foreignFontAssets);
			}
		}

		private void RestoreEnglishFonts()
		{
			if (m_fontHolders != null && m_fontHolders[ENG_FONT_KEY] !=  null && m_fontHolders[ENG_FONT_KEY].m_isFontLoaded == true)
			{
				RestoreFontsOnPrefab(m_targetPrefab, m_englishFonts, m_englisFontAssets);
			}
		}

		private void RestoreFontsOnPrefab(GameObject prefabMainObj, Dictionary<string, Font> fonsDict, Dictionary<string, TMP_FontAsset> textMeshPropFonts)
		{
			// Passing true includes inactive children.
			FontInfo[] objectsWithFonts = prefabMainObj.GetComponentsInChildren<FontInfo>(true);

			foreach (FontInfo tempFontInfo in objectsWithFonts)
			{
				// IsFontInfoOk is the first operand of the &&, so it always runs and refreshes the
				// flags read below. Example: a name that is not "Arial", is absent from both sets
				// and belongs to a legacy Text gets m_forceToArial, then takes the English path
				// and ends with built-in Arial.
				if (IsFontInfoOk(tempFontInfo) == false && m_isFontAbsentInAllDictionaries == true && tempFontInfo.m_fontName != ARIAL_FONT)
				{
					Debug.LogError("ERROR: Font " + tempFontInfo.m_fontName + " is absent in all dictionaries! It CANNOT be restored!" +
						"\nSystem font Arial will be used instead");

					if (tempFontInfo.m_isFont == true)
					{
						tempFontInfo.m_forceToArial = true;
					}
				}

				// Example: a name missing from the foreign set but present in the English one sets
				// the not-found flag, so the English dictionaries are used even on the foreign
				// path. "Arial" always goes this way.
				bool useEnglishFonts = m_isNotFoundInNonEnglishDIctionary || tempFontInfo.m_fontName == ARIAL_FONT;

				if (useEnglishFonts == true)
				{
					RestoreFontOnObject(tempFontInfo, m_englishFonts, m_englisFontAssets);
				}
				else if (m_isNotFoundInNonEnglishDIctionary == false)
				{
					RestoreFontOnObject(tempFontInfo, fonsDict, textMeshPropFonts);
				}
			}
		}

		private bool IsFontInfoOk(FontInfo fontInfo)
		{
			bool res = false;
			m_isNotFoundInNonEnglishDIctionary = false;
			m_isFontAbsentInAllDictionaries = false;
			string font_name = fontInfo.m_fontName;

			if (fontInfo.m_isFont == true)
			{
				m_isNotFoundInNonEnglishDIctionary = !(m_foreignFonts != null && m_foreignFonts.ContainsKey(font_name));
				m_isFontAbsentInAllDictionaries = m_isNotFoundInNonEnglishDIctionary && !(m_englishFonts != null && m_englishFonts.ContainsKey(font_name));
			}

			if (fontInfo.m_isTextMeshPro == true)
			{
				// If both m_isFont and m_isTextMeshPro are set, the TextMeshPro result overwrites
				// the legacy one.
				m_isNotFoundInNonEnglishDIctionary = !(m_foreignFontAssets != null && m_foreignFontAssets.ContainsKey(font_name));
				m_isFontAbsentInAllDictionaries = m_isNotFoundInNonEnglishDIctionary && !(m_englisFontAssets != null && m_englisFontAssets.ContainsKey(font_name));
			}

			res = m_isFontAbsentInAllDictionaries == false && m_isFontAbsentInAllDictionaries == false;
			return res;
		}

		private void RestoreFontOnObject(FontInfo fontInfo, Dictionary<string, Font> fontsDict, Dictionary<string, TMP_FontAsset> assetsDict)
		{
			if (fontInfo.m_isFont == true)
			{
				Text textText = fontInfo.gameObject.GetComponent<Text>();
				// Adds a Text component when missing so that the font can be assigned.
				if (textText == null)
				{
					textText = fontInfo.gameObject.AddComponent<Text>();
				}

				if (fontInfo.m_fontName != ARIAL_FONT && fontInfo.m_forceToArial == false)
				{
					// A name missing from the dictionary leaves the current font unchanged.
					if (fontsDict.ContainsKey(fontInfo.m_fontName))
					{
						textText.font = fontsDict[fontInfo.m_fontName];
					}
				}
				else
				{
					if (m_isArialFontLoaded == false)
					{
						// Loaded once and cached in m_arialFont for later objects.
						m_arialFont = Resources.GetBuiltinResource(typeof(Font), "Arial.ttf") as Font;
						m_isArialFontLoaded = true;
					}

					textText.font = m_arialFont;
				}
			}
			else if (assetsDict.ContainsKey(fontInfo.m_fontName) && fontInfo.m_isTextMeshPro == true)
			{
				TextMeshProUGUI textMeshPro = fontInfo.gameObject.GetComponent<TextMeshProUGUI>();
				if (textMeshPro == null)
				{
					textMeshPro = fontInfo.gameObject.AddComponent<TextMeshProUGUI>();
				}

				textMeshPro.font = assetsDict[fontInfo.m_fontName];

				// Replaces the material's shader with whatever Shader.Find returns for the same
				// name; if nothing is found, the existing shader stays and a warning is logged.
				string shaderName = textMeshPro.fontSharedMaterial.shader.name;
				Shader newShader = Shader.Find(shaderName);
				if (newShader != null)
				{
					textMeshPro.fontSharedMaterial.shader = newShader;
				}
				else
				{
					Debug.LogWarning("unable to refresh shader: " + shaderName + " in material " + textMeshPro.fontSharedMaterial.name);
				}
			}
		}
		#endregion

		#region MonoBehaviour functions
		private void Awake()
		{
			m_instance = this;
		}

		private void Start()
		{
			// RestoreFonts and the wait coroutine index m_fontHolders, so they depend on this
			// having run.
			CreateFontHoldersDict();
		}
		#endregion
	}
}
