/*
 * Holds a video's lyric data as read from JSON, down to per-character colors, and turns it into
 * rich-text lines. GetLyrics asks each line for the latest end time among its started words. It
 * then returns the words of the line with the latest such time, with each character wrapped in a
 * color tag.
 */
using UnityEngine;

public class MusicVideoContentInfo
{
    [Newtonsoft.Json.JsonProperty("has_glossary")]
    public bool m_hasGlossary;
    [Newtonsoft.Json.JsonProperty("movie_path")]
    public string m_moviePath;
    [Newtonsoft.Json.JsonProperty("lyrics")]
    public MusicVideoLyrics m_lyrics;
}
public class MusicVideoLyrics
{
    [Newtonsoft.Json.JsonProperty("lines")]
    public MusicVideoLine[] m_lines;

    /// <summary>
    /// A line takes part once any of its words has started, and a later-ending line replaces it.
    /// For example, if line A ends at 3.0 and line B's first word starts at 4 and ends at 5, then
    /// at time 3.5 A is shown and at 4.2 B is. On ties the earlier line stays, and if no word has
    /// started the result is empty.
    /// </summary>
    public string GetLyrics(float time)
    {
        MusicVideoLine bestMatch = null;
        float bestMatchEndTime = -1.0f;
        foreach (MusicVideoLine line in m_lines)
        {
            float end = line.ContainsTime(time);
            if (end > bestMatchEndTime)
            {
                bestMatchEndTime = end;
                bestMatch = line;
            }
        }
        if (bestMatch != null)
            return bestMatch.GetLine();
        return string.Empty;
    }
}
public class MusicVideoLine
{
    [Newtonsoft.Json.JsonProperty("highlight")]
    public bool m_highlight;
    [Newtonsoft.Json.JsonProperty("words")]
    public MusicVideoWord[] m_words;

    public float ContainsTime(float time)
    {
        float bestMatchEndTime = -1.0f;
        foreach (MusicVideoWord word in m_words)
        {
            float end = word.ContainsTime(time);
            // Keeps the largest word end time. A line without words returns -1, which never wins
            // in GetLyrics.
            if (bestMatchEndTime == -1.0f || end > bestMatchEndTime)
                bestMatchEndTime = end;
        }
        return bestMatchEndTime;
    }
    public string GetLine()
    {
        string lineStr = string.Empty;
        foreach (MusicVideoWord word in m_words)
        {
            lineStr += word.GetWord();
            // A space follows every word, including the last.
            lineStr += " ";
        }
        return lineStr;
    }
}
public class MusicVideoWord
    {
        [Newtonsoft.Json.JsonProperty("start_time")]
        public float m_startTime;
        [Newtonsoft.Json.JsonProperty("end_time")]
        public float m_endTime;
        [Newtonsoft.Json.JsonProperty("italic")]
        public bool m_italic;
        [Newtonsoft.Json.JsonProperty("chars")]
        public MusicVideoChar[] m_chars;

        /// <summary>
        /// Returns the end time once the word has started, even after it has ended, and -1 before
        /// it starts.
        /// </summary>
        public float ContainsTime(float time)
        {
            if (time < m_startTime)
                return -1.0f;
            return m_endTime;
        }

        public string GetWord()
        {
            string wordStr = string.Empty;
            foreach (MusicVideoChar chr in m_chars)
                wordStr += chr.GetChar();
            return wordStr;
        }
    }
    public class MusicVideoChar
    {
        [Newtonsoft.Json.JsonProperty("char")]
        public string m_char;
        [Newtonsoft.Json.JsonProperty("color")]
        public int m_color;

        public string GetChar()
        {
            // Formats as six uppercase hex digits, so 255 becomes 0000FF; values 0 and 1 fall back
            // to white.
            string color = m_color.ToString("X6");
            if (m_color == 0 || m_color == 1)
                color = "FFFFFF";
            return "<color=#" + color + ">" + m_char + "</color>";
        }
    }
