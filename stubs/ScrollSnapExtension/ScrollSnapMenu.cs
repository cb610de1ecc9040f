// Stand-in for the ScrollSnapExtension asset's ScrollSnapMenu: a scroll view whose content holds equal pages side by side and settles on one of them.
using UnityEngine;
using UnityEngine.UI;

namespace ScrollSnapExtension
{
    [RequireComponent(typeof(ScrollRect))]
    public class ScrollSnapMenu : MonoBehaviour
    {
        /// <summary>The page shown when the snap is set up.</summary>
        public int startingIndex;

        /// <summary>How fast a snap eases to its page, per second.</summary>
        public float lerpSpeed = 10f;

        /// <summary>The page the view is on, or settling on.</summary>
        public int actualIndex;

        float pageWidth;
        bool lerping;
        Vector2 lerpTarget;

        RectTransform Content { get { return GetComponent<ScrollRect>().content; } }

        /// <summary>Measures the pages (the content's width shared by its children) and puts the view on startingIndex.</summary>
        public void SetupSnap()
        {
            RectTransform content = Content;
            pageWidth = content.childCount == 0 ? 0f : content.sizeDelta.x / content.childCount;
            MoveToIndex(startingIndex);
        }

        /// <summary>Puts the view on page index at once.</summary>
        public void MoveToIndex(int index)
        {
            actualIndex = index;
            lerping = false;
            Content.anchoredPosition = PagePosition(index);
        }

        /// <summary>Starts easing the view to page index; UpdateLerp moves it.</summary>
        public void SnapToIndex(int index)
        {
            actualIndex = index;
            lerpTarget = PagePosition(index);
            lerping = true;
        }

        /// <summary>One step of an ongoing snap; the owner calls it every frame.</summary>
        public void UpdateLerp()
        {
            if (!lerping)
            {
                return;
            }
            RectTransform content = Content;
            content.anchoredPosition = Vector2.Lerp(content.anchoredPosition, lerpTarget, Mathf.Clamp01(lerpSpeed * Time.unscaledDeltaTime));
            if (Vector2.Distance(content.anchoredPosition, lerpTarget) < 0.5f)
            {
                content.anchoredPosition = lerpTarget;
                lerping = false;
            }
        }

        Vector2 PagePosition(int index)
        {
            return new Vector2(-index * pageWidth, Content.anchoredPosition.y);
        }
    }
}
