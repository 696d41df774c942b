/*
 * Readme asset data: an icon, a title, and sections that each hold a heading, body text, link text
 * and URL.
 */
using System;
using UnityEngine;

public class Readme : ScriptableObject
{
    public Texture2D icon;
    public string title;

    [Serializable]
    public class Section
    {
        public string heading, text, linkText, url;
    }

    public Section[] sections;

    // Prevents multiple imports
    public bool loadedLayout;
}
