// Stand-in for RegexHypertext, a third-party Unity asset: a UI Text whose parts that match a
// regular expression are coloured and clickable. A plain stand-in written from its caller here
// (ScrollAreaController.cs). Nothing is drawn, so a click on a match is made by calling ClickMatch;
// a tap on the text (the event system's click) clicks its first match.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class RegexHypertext : Text, IPointerClickHandler
{
    private class ClickableEntry
    {
        public Regex regex;
        public Color color;
        public Action<string> onClick;
    }

    [NonSerialized]
    private List<ClickableEntry> entries_ = new List<ClickableEntry>();

    /// <summary>
    /// Makes every part of the text that matches pattern clickable; a click calls onClick with the
    /// matched string. The text is searched when clicked, so it may be set later.
    /// </summary>
    public void SetClickableByRegex(string pattern, Color color, Action<string> onClick)
    {
        entries_.Add(new ClickableEntry { regex = new Regex(pattern), color = color, onClick = onClick });
    }

    /// <summary>
    /// The clickable parts of the current text, by registration order, then by position.
    /// </summary>
    public List<string> GetClickableTexts()
    {
        var result = new List<string>();
        foreach (var entry in entries_)
        {
            foreach (Match match in entry.regex.Matches(text ?? ""))
            {
                result.Add(match.Value);
            }
        }
        return result;
    }

    /// <summary>
    /// Clicks the index-th clickable part (as listed by GetClickableTexts).
    /// </summary>
    public void ClickMatch(int index)
    {
        int count = 0;
        foreach (var entry in entries_)
        {
            foreach (Match match in entry.regex.Matches(text ?? ""))
            {
                if (count++ == index)
                {
                    entry.onClick?.Invoke(match.Value);
                    return;
                }
            }
        }
        throw new ArgumentOutOfRangeException(nameof(index), "no clickable text #" + index);
    }

    /// <summary>
    /// A tap on the text: with no laid-out glyphs to hit, it clicks the first clickable part, if any.
    /// </summary>
    public void OnPointerClick(PointerEventData eventData)
    {
        if (GetClickableTexts().Count > 0)
        {
            ClickMatch(0);
        }
    }
}
