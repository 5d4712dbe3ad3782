/*
 * Fills a UI Text component with localized text chosen by id and index, optionally capitalized,
 * upper-cased and suffixed. Components with a non-negative id register once in the static all
 * list, so RefreshAll can re-render every label and prune destroyed ones. Set does nothing when
 * the string equals the last one applied. For right-to-left languages it turns off best-fit unless
 * the label is adapted, and runs rich text through a Tags/RestoreTags pass that swaps each markup
 * tag for a '|' marker and back.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Text;

public class LocalizedText : MonoBehaviour
{
    public int id = -1;
    public string index = string.Empty;

    public bool upperCase;
    public bool capitalized;
    public int capitalizedSize = 130;
    public bool capitalizedSP;
    public bool adapted;

    public string suffix = string.Empty;

    public bool special = false;

    public static List<LocalizedText> all;

    /// <summary>
    /// Stops Initialize from adding this component to all more than once when it runs again.
    /// </summary>
    private bool setup = false;
    private Text m_text;
    private bool bestFit;
    /// <summary>
    /// Last string passed to Set or produced by Append; Set compares against this, not against
    /// text.text.
    /// </summary>
    private string rText = string.Empty;

    private List<string> markTags = null;

    void Start()
    {
        Initialize();
    }

    public Text text
    {
        get
        {
            if (m_text == null)
            {
                m_text = GetComponent<Text>(); 
                // The inspector's best-fit setting is captured on first access so Set can restore
                // it after a right-to-left language has turned it off.
                bestFit = m_text.resizeTextForBestFit;
            }
            return m_text;
        }
    }

    public void Initialize()
    {
        if (id >= 0)
        {
            Refresh();

            if (!setup)
            {
                if (all == null)
                {
                    all = new List<LocalizedText>();
                }

                all.Add(this);
                setup = true;
            }
        }
    }

    public void Refresh()
    {
        if (!Localization.initialized)
        {
            // Until localization is ready nothing is rendered here; the component subscribes
            // instead.
            Localization.SubscribeInitialization(this);
        }
        else
        {
            if (id >= 0)
            {
                string t = string.Empty;

                if (capitalized)
                {
                    t = Localization.GetCapitalized(id, capitalizedSize, capitalizedSP, index);
                }
                else
                {
                    t = Localization.GetText(index, id, false);
                }

                if (upperCase)
                {
                    t = t.ToUpper();
                }

                t += suffix;
                
                Set(t);
            }
        }
    }

    public void Set(string _text)
    {
        if (_text != rText)
        {
            // Best-fit stays on only if it was on originally and either the language is
            // left-to-right or this label is marked adapted.
            text.resizeTextForBestFit = bestFit && (!Localization.rtl || adapted);
            rText = _text;

            if (Localization.rtl)
            {
                bool useTags = false;
                if (text.supportRichText && _text.Contains("</"))
                {
                    useTags = true;
                    _text = Tags(_text);
                }

                if (useTags)
                {
                    _text = RestoreTags(_text);
                }
            }

            if (text.text != _text)
            {
                text.text = _text;
            }
        }
    }

    public void Append(string _text, string _separator)
    {
        if (Localization.rtl)
        {
            text.text = _text + _separator + text.text;
        }
        else
        {
            text.text = text.text + _separator + _text;
        }
        // Because the combined text is stored, a later Set with the earlier string counts as a
        // change and rewrites the label.
        rText = text.text;
    }

    private string Tags(string _original)
    {
        if(markTags == null)
        {
            markTags = new List<string>(10);
        }
        else
        {
            markTags.Clear();
        }

        bool identifyStart = false;
        int markPos = -1;

        StringBuilder result = new StringBuilder(_original);
        // Scanning from the end keeps each removal and '|' insertion at or after index i, so
        // earlier indexes of _original still match result. Tags are stored last-first: "a<b>c</b>"
        // gives markTags ["</b>", "<b>"] and the text "a|c|".
        for (int i = _original.Length - 1; i >= 0; i--)
        {
            if (!identifyStart && _original[i] == '>')
            {
                markPos = i;
                identifyStart = true;
            }
            else if (identifyStart && _original[i] == '<')
            {
                markTags.Add(_original.Substring(i, markPos - i + 1));
                result.Remove(i, markPos - i + 1);
                result.Insert(i, '|');
                identifyStart = false;
            }
        }

        return result.ToString();
    }

    private string RestoreTags(string _original)
    {
        int tagPos = 0;
        StringBuilder result = new StringBuilder(_original);
        // Also scans from the end, so the first marker met gets markTags[0], the last tag in the
        // text: "a|c|" becomes "a|c</b>" and then "a<b>c</b>".
        for (int i = _original.Length - 1; i >= 0; i--)
        {
            if (_original[i] == '|')
            {
                result.Remove(i, 1);
                result.Insert(i, markTags[tagPos]);
                tagPos++;
            }
        }
        return result.ToString();
    }

    public static void RefreshAll()
    {
        // Walks backwards so RemoveAt does not shift entries not yet visited. Destroyed components
        // compare equal to null under Unity's equality and are removed.
        for (int i = all.Count - 1; i >= 0; i--)
        {
            if (all[i] != null)
            {
                all[i].Refresh();
            }
            else
            {
                all.RemoveAt(i);
            }
        }
    }
}
