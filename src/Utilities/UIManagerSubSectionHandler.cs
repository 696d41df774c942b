/*
 * Shows a pooled button for each subsection of the selected section; the buttons fade and scale in
 * one after another, and clicking the title fades them out or back. Section buttons and names are
 * read by reflection from private fields on another component. When enabled, Start waits a frame,
 * shows section 0 and hooks every section button to ShowSubSectionsFor with its index. Each time a
 * section is shown, the active buttons and panels are published through OnSubSectionAdded.
 * RefreshManually rebuilds the info list in the source's name order, keeping existing entries by
 * name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Utilities
{
    public class UIManagerSubSectionHandler : MonoBehaviour
    {
        /// <summary>
        /// The component must declare private instance fields m_ButtonList
        /// (List&lt;BottomPanelButton&gt;) and m_SectionList (List&lt;string&gt;). Otherwise the
        /// getters return null, and hooking or syncing does nothing.
        /// </summary>
        [Header("Reference to your section list source")]
        [SerializeField] private MonoBehaviour sectionListSource;
      
        /// <summary>
        /// Prefab that is cloned whenever the pool has no inactive button left.
        /// </summary>
        [Header("UI References")][SerializeField] private Transform subSectionButton;
        [SerializeField] private Transform buttonParent;
        [SerializeField] private TextMeshProUGUI sectionTitleOnSubSection;
       
        [Header("Voluntary Subsection Setup")]
        public bool UseUIManagerSubSections;
    
        // List that will hold your subsection metadata.
        [SerializeField] private List<SubSectionInfo> subSectionInfos = new List<SubSectionInfo>();
    
     
        [Header("Button Animation (Fade + Scale)")]
        [SerializeField] private float animDuration = 0.25f;
        /// <summary>
        /// Button i waits i·staggerDelay before animating, so the third button starts after 0.1 s.
        /// </summary>
        [SerializeField] private float staggerDelay = 0.05f;
        /// <summary>
        /// Buttons grow from this scale when fading in and shrink back to it when fading out.
        /// </summary>
        [SerializeField] private Vector3 startScale = new Vector3(0.9f, 0.9f, 0.9f);
        /// <summary>
        /// The pool only grows. Inactive entries are reused before any new clone is made.
        /// </summary>
        private readonly List<Transform> buttonPool = new List<Transform>();
   
        /// <summary>
        /// Subscribe externally to receive an update whenever a new subsection is added.
        /// </summary>
        public event Action<List<Button>, List<GameObject>> OnSubSectionAdded;

        /// <summary>
        /// Stores the currently active subsection buttons.
        /// </summary>
        public List<Button> CurrentActiveSubSectionButtons { get; private set; } = new List<Button>();

        /// <summary>
        /// Stores the currently active subsection panels.
        /// </summary>
        public List<GameObject> CurrentActiveSubSectionPanels { get; private set; } = new List<GameObject>();

        /// <summary>
        /// The index of the currently displayed section (or -1 if none).
        /// </summary>
        public int CurrentSectionIndex { get; private set; } = -1;
        
        /// <summary>
        /// Flipped by a title click and reset to true whenever a section is shown.
        /// </summary>
        private bool subSectionsVisible = true;
        
        // Grab via reflection from the section list source
        private List<BottomPanelButton> m_ButtonList
        {
            get
            {
                if (sectionListSource == null) return null;

                var type = sectionListSource.GetType();
                // Looked up on every access. Private fields declared on a base class of the source
                // are not found with these flags.
                var @field = type.GetField("m_ButtonList",
                    System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                // A missing field, or one of a different type, yields null through the as cast.
                return @field?.GetValue(sectionListSource) as List<BottomPanelButton>;
            }
        }

        private List<string> m_SectionList
        {
            get
            {
                if (sectionListSource == null) return null;

                var type = sectionListSource.GetType();
                var @field = type.GetField("m_SectionList",
                    System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                return @field?.GetValue(sectionListSource) as List<string>;
            }
        }
        private void Start()
        {
            if (UseUIManagerSubSections)
            {
                StartCoroutine(SetDelayedInitialization());
            }

            if (sectionTitleOnSubSection != null)
            {
                // The title gets a Button if it lacks one, so clicking the text toggles the
                // subsections.
                if (sectionTitleOnSubSection.GetComponent<Button>() == null)
                {
                    sectionTitleOnSubSection.gameObject.AddComponent<Button>();
                }

                var titleBtn = sectionTitleOnSubSection.GetComponent<Button>();
                if (titleBtn != null)
                {
                    titleBtn.onClick.AddListener(ToggleSubSectionVisibility);
                }
            }
        }
        private void ToggleSubSectionVisibility()
        {
            subSectionsVisible = !subSectionsVisible;
            // Stops every coroutine on this component, including staggered fades still waiting, so
            // an unfinished fade-in and a new fade-out never drive the same button.
            StopAllCoroutines();

            int index = 0;
            // Only the current section's buttons; the pool's spare buttons stay hidden.
            foreach (var btn in CurrentActiveSubSectionButtons.ConvertAll(b => b.transform))
            {
                if (subSectionsVisible)
                {
                    if (!btn.gameObject.activeSelf)
                    {
                        btn.gameObject.SetActive(true);
                    }
                    PrepareForAnimation(btn);
                    StartCoroutine(AnimateButtonIn(btn, index * staggerDelay));
                }
                else
                {
                    if (btn.gameObject.activeSelf)
                    {
                        // Buttons that are already hidden are skipped, but the index still
                        // advances, so the stagger follows button position.
                        StartCoroutine(AnimateButtonOutAndDisable(btn, index * staggerDelay));
                    }
                }
                index++;
            }
        }
        private IEnumerator AnimateButtonOutAndDisable(Transform btn, float delay)
        {
            if (delay > 0f) yield return new WaitForSeconds(delay);

            CanvasGroup cg = btn.GetComponent<CanvasGroup>();
            // Without a CanvasGroup the button stays visible. PrepareForAnimation adds a
            // CanvasGroup to every button it shows.
            if (cg == null) yield break;

            Vector3 start = btn.localScale;
            Vector3 end = startScale;

            float t = 0f;
            while (t < animDuration)
            {
                // Unscaled time keeps the animations running even when Time.timeScale is 0.
                t += Time.unscaledDeltaTime;
                float lerpT = Mathf.Clamp01(t / animDuration);

                cg.alpha = 1f - lerpT;
                btn.localScale = Vector3.Lerp(start, end, lerpT);

                yield return null;
            }

            cg.alpha = 0f;
            btn.localScale = end;
            btn.gameObject.SetActive(false);
        }
        private IEnumerator SetDelayedInitialization()
        {
            // Waits one frame before reading the source lists, so Start has run on components
            // active at load.
            yield return null; // wait one frame
            InitializeFirstSection();
            HookButtonEvents();
        }
        private void HookButtonEvents()
        {
            var buttonList = m_ButtonList;
            if (buttonList == null) return;
            for (int i = 0; i < buttonList.Count; i++)
            {
                int index = i;
                // Every entry in the source list needs a Button component on its own object.
                buttonList[i].transform.GetComponent<Button>()
                    .onClick.AddListener(() => ShowSubSectionsFor(index));
            }
        }
        private void InitializeFirstSection()
        {
            if (subSectionInfos.Count > 0)
            {
                ShowSubSectionsFor(0);
            }
        }
        private void ShowSubSectionsFor(int sectionIndex)
        {
            // Safety checks
            if (sectionIndex < 0 || sectionIndex >= subSectionInfos.Count)
                return;

            // Showing a section always makes its subsections visible, so the next title click
            // hides them. Fades still running from a toggle or an earlier section are stopped first.
            subSectionsVisible = true;
            StopAllCoroutines();
            var info = subSectionInfos[sectionIndex];
            CurrentSectionIndex = sectionIndex;

            if (sectionTitleOnSubSection != null)
            {
                sectionTitleOnSubSection.text = info.sectionName;
            }

            // Hide all currently active buttons in the pool
            foreach (var btn in buttonPool)
            {
                // Everything is hidden first, so GetPooledButton reuses pool entries in order. A
                // pool of 3 showing a section with 5 subsections clones 2 new buttons.
                btn.gameObject.SetActive(false);
            }

            // Clear out any previously active subsection references
            CurrentActiveSubSectionButtons.Clear();
            CurrentActiveSubSectionPanels.Clear();

            // Generate exactly the right number of subsection buttons from the pool
            for (int i = 0; i < info.subSectionNames.Count; i++)
            {
                Transform btn = GetPooledButton();
                btn.SetParent(buttonParent != null ? buttonParent : transform, false);
                
                // Activating the button at once stops the next GetPooledButton call from handing
                // back the same one.
                btn.gameObject.SetActive(true);
                PrepareForAnimation(btn);

                var tmp = btn.GetComponentInChildren<TextMeshProUGUI>();
                if (tmp != null)
                {
                    tmp.text = info.subSectionNames[i];
                }

                Button uiButton = btn.GetComponent<Button>();
                if (uiButton != null)
                {
                    // Buttons without a Button component are shown but not listed, so list
                    // positions can then differ from subSectionNames positions.
                    CurrentActiveSubSectionButtons.Add(uiButton);
                }
                StartCoroutine(AnimateButtonIn(btn, i * staggerDelay));
            }

            // Update the active panels list
            foreach (var panel in info.subSectionPanels)
            {
                // Panels are copied as configured, with no check that their count matches the
                // button count.
                CurrentActiveSubSectionPanels.Add(panel);
            }

            // Notify subscribers that the new subsection is ready
            OnSubSectionAdded?.Invoke(CurrentActiveSubSectionButtons, CurrentActiveSubSectionPanels);
        }
        private Transform GetPooledButton()
        {
            // Return an inactive button if found
            foreach (var btn in buttonPool)
            {
                if (!btn.gameObject.activeSelf)
                    return btn;
            }

            // Otherwise instantiate a new one and store in pool
            Transform newBtn = Instantiate(subSectionButton, buttonParent != null ? buttonParent : transform);
            newBtn.gameObject.SetActive(false);
            buttonPool.Add(newBtn);
            return newBtn;
        }
        private void PrepareForAnimation(Transform btn)
        {
            // Start hidden (alpha=0), scale=startScale
            btn.localScale = startScale;
            CanvasGroup cg = btn.GetComponent<CanvasGroup>();
            if (cg == null)
            {
                // Adds a CanvasGroup where missing, so every shown button can fade.
                cg = btn.gameObject.AddComponent<CanvasGroup>();
            }
            cg.alpha = 0f;
        }
        private IEnumerator AnimateButtonIn(Transform btn, float delay)
        {
            if (delay > 0f) yield return new WaitForSeconds(delay);

            CanvasGroup cg = btn.GetComponent<CanvasGroup>();
            // Fade-in always ends at scale one, whatever scale the prefab had.
            Vector3 endScale = Vector3.one;

            float t = 0f;
            while (t < animDuration)
            {
                t += Time.unscaledDeltaTime;
                float lerpT = Mathf.Clamp01(t / animDuration);

                if (cg != null)
                {
                    cg.alpha = lerpT;  // Fade from 0 to 1
                }
                btn.localScale = Vector3.Lerp(startScale, endScale, lerpT);

                yield return null;
            }

            if (cg != null) cg.alpha = 1f;
            btn.localScale = endScale;
        }
        private void SyncSectionsWithManager()
        {
            var sectionList = m_SectionList;
            if (sectionList == null) return;

            var existing = new Dictionary<string, SubSectionInfo>();
            foreach (var info in subSectionInfos)
            {
                // Entries that are null or unnamed are dropped, and for a repeated name only the
                // first entry is kept.
                if (info != null && !string.IsNullOrEmpty(info.sectionName) && !existing.ContainsKey(info.sectionName))
                {
                    existing.Add(info.sectionName, info);
                }
            }

            var synced = new List<SubSectionInfo>();
            foreach (var name in sectionList)
            {
                // The result follows the source's order. Names no longer in the source lose their
                // entries, and new names get empty entries; for example, source [A, C] with infos
                // [A, B] gives [A (kept), C (new)].
                if (existing.TryGetValue(name, out var old))
                {
                    synced.Add(old);
                }
                else
                {
                    synced.Add(new SubSectionInfo { sectionName = name });
                }
            }

            subSectionInfos = synced;
        }
        /// <summary>
        /// Call this manually whenever the section list has changed.
        /// </summary>
        [ContextMenu("Sync With UI Manager")]
        public void RefreshManually()
        {
            SyncSectionsWithManager();
        }
    }
}
