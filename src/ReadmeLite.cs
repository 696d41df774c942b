/*
 * Readme asset data holding an icon, a title and an array of sections, where each section has a
 * heading, text, link text and URL.
 */
using System;
using UnityEngine;

public class ReadmeLite : ScriptableObject
{
    public Texture2D icon;
    public string title;

    [Serializable]
    public class SectionLite
    {
        public string heading;
        public string text;
        public string linkText;
        public string url;
    }

    public SectionLite[] sections;

    // Prevents multiple imports
    public bool loadedLayout;
}
