/*
 * Switches the visible biology section, fading the old one out and the new one in. SetSection is
 * the entry point: it leaves a reselected section alone, tears down the current one, records the
 * new one, raises the section-changed event with that section's camera index, and only then fades
 * the new section in. Fade-outs deactivate objects after a DOTween delayed call tagged with the
 * section data, which lets a later fade-in of the same section cancel that call.
 */
using System.Collections.Generic;
using DG.Tweening;
using Script.Audio;
using UnityEngine;

namespace BIO_CHA_3
{
    public class BiologySequenceController : SequenceController
    {
        /// <summary>
        /// The section index passed to SetSection indexes this list directly, so it must be in
        /// range.
        /// </summary>
        [SerializeField] private List<BiologySectionData> m_SectionData = new List<BiologySectionData>();

        private BiologySectionData _currentBiologySectionData;
    
        protected override void InitSectionData()
        {
            foreach (var sectionData in m_SectionData)
            {
                sectionData.InitData();
            }
        }

        protected override void SetSection(int sectionIndex)
        {
            // Reselecting the current section returns at once, with no fade and no section-changed
            // event.
            if (_currentBiologySectionData == m_SectionData[sectionIndex]) return;

            if (_currentBiologySectionData != null)
            {
                DisableCurrentSection();
            }
        
            _currentBiologySectionData = m_SectionData[sectionIndex];
            // The event fires before the new section's fade-in starts, and it carries the
            // section's camera index rather than the section index.
            InvokeOnSectionChanged(m_SectionData[sectionIndex].m_CameraIndex);
            EnableNewSection();
        }

        protected override void EnableNewSection()
        {
            FadeInSection(_currentBiologySectionData);
        }

        protected override void DisableCurrentSection()
        {
            FadeOutSection(_currentBiologySectionData);
            // Besides fading, closes any submenu that hangs off this section's transforms, so none
            // stays open on objects that are about to be deactivated.
            foreach (Transform t in _currentBiologySectionData.m_Transforms)
            {
                if (t.TryGetComponent(out SubSectionController subMenuController))
                {
                    subMenuController.SubMenu.Hide();
                }

                if (t.TryGetComponent(out ToggleSubsectionController toggleSubsectionController))
                {
                    toggleSubsectionController.SubMenuToggleControll.Hide();
                }
            }
        }

        private void FadeInSection(BiologySectionData biologySectionData)
        {
            // A fade-out of this section still pending would hide it again after it fades in.
            DOTween.Kill(biologySectionData);

            foreach (SectionLabelController labelController in biologySectionData.LabelControllers)
            {
                labelController.ActivateAllLabels();
            }

            foreach (MaterialController materialController in biologySectionData.MaterialControllers)
            {
                materialController.ActivateAllRenderers(biologySectionData.ActivationTime);
            }

            // Objects are switched on only after ActivationTime. This call has no id, so
            // DOTween.Kill on the section never cancels it.
            DOVirtual.DelayedCall(biologySectionData.ActivationTime, () =>
            {
                foreach (Transform transform in biologySectionData.m_Transforms)
                {
                    transform.gameObject.SetActive(true);
                }
            });

            AudioManager.Instance.PlaySfx(SoundType.Click);
        }
    
        private void FadeOutSection(BiologySectionData biologySectionData)
        {
            foreach (SectionLabelController labelController in biologySectionData.LabelControllers)
            {
                labelController.FadeAllLabels();
            }

            foreach (MaterialController materialController in biologySectionData.MaterialControllers)
            {
                materialController.DissolveMeshRenderers(biologySectionData.DeactivationTime);
                materialController.DissolveLineRenderers();
            }

            // After DeactivationTime the objects are switched off and the camera is reset. SetId
            // ties the call to the section data, so if that section is selected again before the
            // delay ends, FadeInSection kills the call and the objects stay on.
            DOVirtual.DelayedCall(biologySectionData.DeactivationTime, () =>
            {
                foreach (Transform transform in biologySectionData.m_Transforms)
                {
                    transform.gameObject.SetActive(false);
                }
                biologySectionData.cameraPanner.ResetCamera();
            }).SetId(biologySectionData);
        }
    }
}
