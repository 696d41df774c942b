using System;
using System.Collections.Generic;
using UnityEngine;

namespace Utilities
{
    /// <summary>
    /// One section's sub-section names and panels, as UIManagerSubSectionHandler shows them.
    /// </summary>
    [Serializable]
    public class SubSectionInfo
    {
        public string sectionName;
        public List<string> subSectionNames = new List<string>();
        public List<GameObject> subSectionPanels = new List<GameObject>();
    }
}
