/*
 * Builds a row of page indicator buttons from child UIPagesNavigationButton components, centres
 * them, and tracks the current page to show or hide the previous and next arrows. Init must run
 * before ShowPage, Show or Hide, because they all use _pages. Show subscribes to each button's
 * Click and Hide unsubscribes, so the calls should come in pairs or a click is forwarded more than
 * once. Clicks are passed on as a page index through OnShowPage, and ShowPage itself never raises
 * that event.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using DarkTonic.MasterAudio;
using Tortavel.ToolKit;
using Tortavel.ToolKit.UserInterface;

namespace Tortavel.Kubiko.UserInterface.Home.Elements
{
    public class UIPagesNavigation : MonoBehaviour
    {
        public event Action<int> OnShowPage;

        #region UI ELEMENTS
        [SerializeField]
        private UIElement _previousPageButton;
        [SerializeField]
        private UIElement _nextPageButton;

        private UIElement _element;
        private List<UIPagesNavigationButton> _pages;
        #endregion

        #region PRIVATE PARAMETERS
        private int _currentIndex;
        #endregion

        #region PUBLIC METHODS
        /// <summary>
        /// Takes the first `pages` children that carry the button component, in hierarchy order,
        /// and uses each one's list position as its id. Extra buttons are deactivated, and children
        /// without the component are ignored.
        /// </summary>
        public void Init(int pages, float animationDuration)
        { 
            _element = GetComponent<UIElement>();

            _pages = new List<UIPagesNavigationButton>();

            foreach(Transform page in transform)
            {
                UIPagesNavigationButton button = page.GetComponent<UIPagesNavigationButton>();

                if (button != null)
                {
                    if (_pages.Count < pages)
                    {
                        button.Init(_pages.Count, animationDuration);
                        _pages.Add(button);
                    }
                    else
                    {
                        NGUITools.SetActive(page.gameObject, false);
                    }
                }
            }

            int count = 0;
            // Centres the row on x = 0 with buttons 32 units apart. For 3 buttons, start is (2 *
            // -32) * 0.5 = -32, so the positions are -32, 0 and 32.
            float start = ((_pages.Count - 1) * -32f) * 0.5f;

            foreach(UIPagesNavigationButton button in _pages)
            {
                button.transform.localPosition = new Vector3(start + count * 32, 0f, 0f);
                count++;
            }
        }

        /// <summary>
        /// The swoosh plays only when the index changes, and _currentIndex starts at 0, so showing
        /// page 0 first is silent. Every button is marked again on each call, not just the old and
        /// new ones.
        /// </summary>
        public void ShowPage(int index)
        {
            if (_currentIndex != index)
            {
                MasterAudio.PlaySound(SimpleSingleton<AudioLibrary>.Instance.SoundGUISwoosh, 1f, null, 0f, null, false, false);
            }

            for (int i = 0; i < _pages.Count; i++)
            {
                _pages[i].MarkAsCurrent(i == index);
            }

            _currentIndex = index;
            UpdateButtons();
        }

        public void Show()
        {
            foreach(UIPagesNavigationButton page in _pages)
            {
                page.Click += HandleClick;
            }

            UpdateButtons();

            if (_element != null)
            {
                _element.Show();
            }
        }

        public void Hide()
        {
            foreach(UIPagesNavigationButton page in _pages)
            {
                page.Click -= HandleClick;
            }

            _previousPageButton.Hide();
            _nextPageButton.Hide();

            if (_element != null)
            {
                _element.Hide();
            }
        }
        #endregion

        #region PRIVATE METHODS
        /// <summary>
        /// Hides the previous arrow on the first page and the next arrow on the last page, so with
        /// a single page both are hidden.
        /// </summary>
        private void UpdateButtons()
        {
            if (_currentIndex == 0)
            {
                _previousPageButton.Hide();
            }
            else
            {
                _previousPageButton.Show();
            }

            if (_currentIndex == _pages.Count - 1)
            {
                _nextPageButton.Hide();
            }
            else
            {
                _nextPageButton.Show();
            }
        }

        private void HandleClick(int index)
        {
            if (OnShowPage != null)
            {
                OnShowPage(index);
            }
        }
        #endregion
    }
}
