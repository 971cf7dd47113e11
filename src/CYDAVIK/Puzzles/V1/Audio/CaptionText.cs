/*
 * Shows caption text on a TextMesh and highlights one word at a time with rich-text color tags.
 * Start splits the text into words and highlights the first one; Next, Previous and SkipTo then
 * move the highlight, optionally clearing the word left behind. Highlighting rewrites m_text
 * itself, so m_charIndexer must track where the current word starts in the tagged string. Each
 * change restarts ShowText, which copies m_text to the mesh at the end of the frame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

namespace CYDAVIK.Puzzles.V1.Audio {  

    [RequireComponent(typeof(TextMesh))]
    public class CaptionText: MonoBehaviour
    {
        [SerializeField]
        private InputField m_gotoIndex;

        [SerializeField]
        private Font m_font;

        [SerializeField]
        private bool m_clearHighlighting;


        [TextArea]
        [SerializeField]
        private string m_text;

        [SerializeField]
        private Color m_color;

        private string m_colorHex = string.Empty;
        private TextMesh m_textMesh;

        private List<string> m_words;
        private int m_indexer;
        /// <summary>
        /// Offset in m_text, tags included, where the current word starts; HighlightWord and
        /// ClearHighlighting search only from here, so it must never pass that word.
        /// </summary>
        private int m_charIndexer;

        void Awake()
        {
            m_words = new List<string>();
            m_textMesh = GetComponent<TextMesh>();
            m_colorHex = ConvertRgbToHex(m_color);
        }

        void Start() 
        {
            StartCoroutine(ShowText());
            m_words = SeparateWordsInTextString();
            HighlightWord(m_indexer);
        }

        IEnumerator ShowText()
        {
            m_textMesh.font = m_font;
            m_textMesh.fontSize = 20;
            m_textMesh.characterSize = 0.3F;
            m_textMesh.richText = true;

            MeshRenderer meshR = GetComponent<MeshRenderer>();
            meshR.material = m_textMesh.font.material;

            // The text is read and assigned at the end of the frame, after any further edits made
            // during this frame.
            yield return new WaitForEndOfFrame();

            m_textMesh.text = m_text;
        }

        private List<string> SeparateWordsInTextString() 
        {
            List<string> finalWords = new List<string>();
            List<string> words = new List<string>(); 

            string[] splitResultWord = m_text.Split(new char[] { '\n' });

            foreach (string paragraph in splitResultWord) 
            {
                words.Clear();
                string[] paragraphWords = paragraph.Split(new char[] { ' ' });

                for (int i = 0; i < paragraphWords.Length; i++) 
                {
                    // A lone "-" token is joined to the next word and not added by itself, so "a -
                    // b" gives "a" and "- b"; a trailing "-" stays as its own word.
                    if (paragraphWords[i].Length == 1 && paragraphWords[i].Contains("-") && i + 1 < paragraphWords.Length)
                    {
                         paragraphWords[i + 1] = paragraphWords[i] + " " + paragraphWords[i + 1];
                         paragraphWords[i] = paragraphWords[i + 1];
                    }
                    else
                    {
                         words.Add(paragraphWords[i]);
                    }
                }
                finalWords.AddRange(words);
            }

            return finalWords;
        }

        private void HighlightWord(int index)
        {
            if (m_colorHex == string.Empty)
            {
                m_colorHex = "<color=#ff0000ff>";
            }
            string closingTag = "</color>";
            string highlightedText = m_colorHex + m_words[index] + closingTag;

            Regex regEx = new Regex(Regex.Escape(m_words[index]));
            // Wraps only the first match at or after m_charIndexer, so an earlier copy of the same
            // word is left untouched.
            string result = regEx.Replace(m_text, highlightedText, 1, m_charIndexer);
            m_text = result;

            StartCoroutine(ShowText());
        }

        private void ClearHighlighting(int index)
        {
            if (m_colorHex == string.Empty)
            {
                m_colorHex = "<color=#ff0000ff>";
            }
            string closingTag = "</color>";
            string highlightedText = m_colorHex + m_words[index] + closingTag;

            Regex regEx = new Regex(Regex.Escape(highlightedText));
            // Reverse of HighlightWord: the first tagged copy at or after m_charIndexer goes back
            // to the plain word.
            string result = regEx.Replace(m_text, m_words[index], 1, m_charIndexer);
            m_text = result;

            StartCoroutine(ShowText());
        }

        private string ConvertRgbToHex(Color color) 
        {
            string colorHex = string.Empty;
            string open = "<color=#";
            Color32 m_color32 = new Color(color.r, color.g, color.b, color.a);
            // Color converts to Color32 bytes from 0 to 255, each written as two lowercase hex
            // digits in RGBA order; opaque red gives "<color=#ff0000ff>".
            string rgb = m_color32.r.ToString("x2") + m_color32.g.ToString("x2") + m_color32.b.ToString("x2") + m_color32.a.ToString("x2");

            colorHex = open + rgb + ">";

            return colorHex;
        }

        /// <summary>
        /// Characters from the start of the word to the start of the next one in the text: the word, its separator
        /// and, when highlights are kept, its color tags.
        /// </summary>
        private int WordSpan(int index)
        {
            // Example: with a 17-character opening tag, "cat" spans 4 characters when highlights
            // are cleared and 4 + 17 + 8 = 29 when they are kept.
            int span = m_words[index].Length + 1;
            return m_clearHighlighting ? span : span + m_colorHex.Length + "</color>".Length;
        }

        public void Next() 
        {
            if (m_indexer < m_words.Count - 1) 
            {
                // The old word is cleared before m_charIndexer moves on, because the search still
                // has to start from that word's offset.
                if (m_clearHighlighting)
                {
                    ClearHighlighting(m_indexer);
                }
                m_indexer += 1;

                if (m_gotoIndex != null)
                {
                    m_gotoIndex.text = m_indexer.ToString();
                }
                
                m_charIndexer += WordSpan(m_indexer - 1);
                HighlightWord(m_indexer);
            }
        }

        public void Previous() 
        {
            if (m_indexer > 0)
            {
                ClearHighlighting(m_indexer);

                // Steps back over the previous word, which still has its tags unless highlights
                // are being cleared.
                m_charIndexer -= WordSpan(m_indexer - 1);

                m_indexer -= 1;
                if (m_gotoIndex) {
                    m_gotoIndex.text = m_indexer.ToString();
                }

                // When highlights are kept, the previous word is still tagged, so only clearing
                // mode needs to highlight it again.
                if (m_clearHighlighting)
                {
                    HighlightWord(m_indexer);
                }
            }
        }

        public void SkipTo(int index) 
        {
            index = Mathf.Clamp(index, 0, m_words.Count-1);

            // With no words, this test fails for any index, so nothing changes.
            if (index >= 0 && index < m_words.Count)
            {
                ClearHighlighting(m_indexer);
                m_indexer = index;
                m_charIndexer = 0;
                
                List<string> temp = new List<string>(index);
                temp = m_words.GetRange(0,index);

                foreach (string word in temp)
                {
                    // a word still highlighted is counted with its colour tags
                    string highlighted = m_colorHex + word + "</color>";
                    // Rebuilds the offset from the start of the text, counting an earlier word
                    // with its tags when its highlighted form begins here. Example: a still-tagged
                    // "the" adds 17 + 3 + 8 + 1 = 29.
                    m_charIndexer += (string.CompareOrdinal(m_text, m_charIndexer, highlighted, 0, highlighted.Length) == 0 ? highlighted.Length : word.Length) + 1;
                }

                HighlightWord(m_indexer);
            }
        }

        public void SkipTo(string index)
        {
            if (index != string.Empty)
            {
                // Convert.ToInt16 throws on non-numeric text and on values outside the short
                // range.
                SkipTo(Convert.ToInt16(index));
            }
        }

        public void InitializeCaptionText(string text, bool clearHighlighthing, Color color, Font font)
        {
            m_text = text;
            m_clearHighlighting = clearHighlighthing;
            m_color = color;
            m_font = font;

            // Start splits m_text into words, so this must run before Start for the new text's
            // words to be used.
            m_colorHex = ConvertRgbToHex(m_color);
        }
    }
}
