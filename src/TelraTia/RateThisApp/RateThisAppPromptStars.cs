/*
 * A MonoBehaviour that starts inactive and, when given a style, tints each of its star images with
 * the style's primary color at once.
 */
using UnityEngine;
using System.Collections.Generic;
using TelraTia.BelnoTra;
using TelraTia.Extensions;
using TelraTia.BelnoTra.Styles;

namespace TelraTia.RateThisApp
{
    public class RateThisAppPromptStars : MonoBehaviour, IBUIStylable, IBUIStylable<BUIStyleResource>
    {
        [SerializeField]
        private List<BUIImage> m_Images;

        private BUIStyleResource m_Style;

        #region - BUIStylable API -

        public BUIStyleResource Style { set { this.SetStyle(value); } }

        #endregion

        private void Awake()
        {
            // The object deactivates itself as soon as it awakes, so it stays hidden until other
            // code activates it.
            this.gameObject.SetActive(false);
        }

        private static void SetColor(IList<BUIImage> images, Color color)
        {
            if (images != null)
            {
                for (int i = 0; i < images.Count; i++)
                {
                    BUIImage image = images[i];
                    if (image != null)
                    {
                        // A duration of 0 applies the color immediately; null entries in the list
                        // are skipped.
                        image.CrossFadeColor(color, 0, true, true);
                    }
                }
            }
        }

        private void SetStyle(BUIStyleResource style)
        {
            m_Style = style;
            // A null style is stored, but the images keep their current color.
            if (m_Style != null)
            {
                SetColor(m_Images, m_Style.PrimaryColor);
            }
        }
    }
}
